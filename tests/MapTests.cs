/*
 * Builds the map with a fixed seed and a fixed five-player roster, then checks the areas, placed
 * units, groupings, resources, armies and triggers that generation left on the script. Run is the
 * single entry point for every test. The small helpers select what one placement definition
 * produced, by definition name rather than by proto. Nothing is shared between tests: each one
 * generates its own map and only reads the collections afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AOMary;
using Xunit;

// Each test runs the script from its start through the engine stand-in, as the example does, and
// reads what it made.
public class MapTests
{
	static RMScript Run(bool coop, int mapSize = 1, int enemyCiv = 2)
	{
		// Every call reseeds with 3 before generating, so two maps built in one test start from
		// the same random state. The exact counts and positions asserted below rely on that seed.
		RandomMap.SetSeed(3);
		var map = new RMScript { cMapSizeSetting = mapSize };
		// The tests treat these tuples as players 1 to 5 in this order. Player 2 is the enemy
		// whose civ is varied, player 3 is human only when coop is set, and players 1, 3 and 5
		// share team 1.
		foreach (var (human, team, civ) in new[] { (true, 1, 0), (false, 2, enemyCiv), (coop, 1, 3), (false, 3, 0), (false, 1, 5) })
			map.Players.Add(new Player { Human = human, Team = team, Civ = civ });
		map.GenerateMap();
		return map;
	}

	/// <summary>
	/// Single throws when the name matches no trigger or more than one, so a duplicated trigger
	/// name also fails the test.
	/// </summary>
	static Trigger Trigger(RMScript map, string name) { return map.Triggers.Single(t => t.Name == name); }
	/// <summary>
	/// Matches on the placement definition's name, so one definition can yield units of several
	/// protos; Protos lists those protos in placement order.
	/// </summary>
	static List<Unit> Placed(RMScript map, string defName) { return map.Units.Where(u => u.Def.Name == defName).ToList(); }
	static List<string> Protos(RMScript map, string defName) { return Placed(map, defName).Select(u => u.Proto).ToList(); }

	/// <summary>
	/// Map size setting 1 in solo gives 485 meters, while setting 3 with coop gives 731; the
	/// message list must hold exactly the one line.
	/// </summary>
	[Theory]
	[InlineData(false, 1, 485)]
	[InlineData(true, 3, 731)]
	public void StartSizesTheMapByMapSizeAndPlayersOnTheHumansIsland(bool coop, int mapSize, int expectedMeters)
	{
		var map = Run(coop, mapSize);
		Assert.Equal(expectedMeters, map.MapSize);
		Assert.Equal(new[] { "Finished generating B02 BigIsland Map" }, map.Messages);
	}

	[Fact]
	public void CoopLayoutGivesPlayerThreeAStartAndSplitsTheResources()
	{
		var solo = Run(false);
		var coop = Run(true);
		Assert.Equal((0.075f, 0.7f), (coop.PlayerLocXFraction(3), coop.PlayerLocZFraction(3)));
		Assert.Contains(coop.Areas, a => a.Name == "Player3" && a.Player == 3);
		Assert.DoesNotContain(solo.Areas, a => a.Name == "Player3");
		Assert.Contains(coop.Groupings, g => g.Player == 3 && g.GroupingName == "Shared_Player3_Age2_Barracks");
		// Resource keys are "player resource": coop splits each 1200 start evenly, giving 600 to
		// player 1 and 600 to player 3.
		foreach (string resource in new[] { "Food", "Wood", "Gold" })
		{
			Assert.Equal(1200, solo.Resources["1 " + resource]);
			Assert.Equal(600, coop.Resources["1 " + resource]);
			Assert.Equal(600, coop.Resources["3 " + resource]);
		}
		Assert.False(solo.Resources.ContainsKey("3 Food"));
		Assert.Equal(2, Placed(coop, "stone coop").Count);
		Assert.Empty(Placed(solo, "stone coop"));
		Assert.Contains("PlayerSetAge(3, 1)", Trigger(coop, "age up").Effects);
		Assert.DoesNotContain("PlayerSetAge(3, 1)", Trigger(solo, "age up").Effects);
	}

	[Fact]
	public void HomeIslandsGetForestsMineClusterPlayerAreasAndGroupings()
	{
		var map = Run(false);
		foreach (var (island, player) in new[] { ("Island Player humans", 1), ("Island Player enemy", 2) })
		{
			// Forests are found as child areas of a home island; only the enemy's five avoid the
			// camp spawn location.
			var forests = map.Areas.Where(a => a.Parent != null && a.Parent.Name == island).ToList();
			Assert.Equal(5, forests.Count);
			Assert.All(forests, f => Assert.Equal(player == 2, f.Constraints.Any(c => c.Name == "Avoid camp spawn loc")));
			Assert.Contains(map.Groupings, g => g.Player == player && g.Name == "Player " + player + " Grouping");
		}
		// Equal compares sequences, so both the set and the order of the player areas are checked.
		Assert.Equal(new[] { "Player1", "Player4" }, map.Areas.Where(a => a.Name.StartsWith("Player")).Select(a => a.Name));
		Assert.Empty(Placed(map, "Island Player Cluster1"));
		Assert.Equal(new[] { "MineGold" }, Protos(map, "Island Player Cluster2"));
	}

	[Fact]
	public void DocksTowersAndNavalPointsFollowTheEnemyCiv()
	{
		// Enemy civ 6 selects the ja dock and guard tower protos.
		var map = Run(false, enemyCiv: 6);
		var docks = Placed(map, "DOCKS");
		Assert.Equal(4, docks.Count);
		Assert.All(docks, d => Assert.Equal("ja_bld_dock", d.Proto));
		var towers = Placed(map, "TOWERS");
		// Six towers come first, then two per dock: with four docks that is 6 + 8 = 14.
		Assert.Equal(6 + 2 * docks.Count, towers.Count);
		Assert.All(towers, t => Assert.Equal("ja_bld_guardtower", t.Proto));
		// The last eight towers stand two by each dock.
		for (int i = 0; i < docks.Count; i++)
			foreach (Unit tower in towers.Skip(6 + 2 * i).Take(2))
				Assert.True(Math.Abs(tower.X - docks[i].X) <= 17 && Math.Abs(tower.Z - docks[i].Z) <= 17);
		for (int i = 1; i <= 4; i++)
			Assert.Equal(new[] { "AINavalPoint" + i }, Protos(map, "Naval Patrol " + i));
	}

	[Fact]
	public void CentreIslandsHoldResourcesAnObeliskGuardsAndVillageTriggers()
	{
		var map = Run(true);
		// Home islands are excluded by name, which leaves the eleven centre islands; the first
		// three carry a forest, huntables, gold and stone.
		var islands = map.Areas.Where(a => a.Classes.Contains(map.mClassIsland) && !a.Name.StartsWith("Island Player")).ToList();
		Assert.Equal(11, islands.Count);
		Assert.Equal(2, islands.Count(i => i.Name.StartsWith("small sandbar")));
		for (int i = 0; i < 3; i++)
		{
			Assert.Contains(map.Areas, a => a.Name == "Island" + i + "forest" && a.Parent == islands[i]);
			Assert.InRange(Placed(map, "Island huntable" + i).Count, 5, 8);
			Assert.Equal(new[] { "MineGold" }, Protos(map, "Island gold" + i));
			Assert.Equal(new[] { "MineStone" }, Protos(map, "Island stone" + i));
		}
		foreach (Area island in islands)
		{
			string name = island.Name;
			Unit obelisk = Placed(map, name + "units").Single();
			Assert.Equal(("Qst_Obelisk", 4), (obelisk.Proto, obelisk.Owner));
			var guards = Placed(map, name + "defenders");
			// The defender unit IDs must match the owner 4 army's units in the same order.
			Assert.Equal(guards.Select(g => g.ID), map.Armies.Single(a => a.Name == name + "army" && a.Owner == 4).Units);
			Assert.Contains("ArmyActivate(4, " + map.Armies.Single(a => a.Name == name + "army").ID + ")", Trigger(map, name + "_army_activate").Effects);
			// Players 5, 1 and 3 take the obelisk for player 5; player 2 for itself; each take wakes the other side's.
			var takes = map.Triggers.Where(t => t.Name.StartsWith(name + "_take_")).ToList();
			Assert.Equal(new[] { "_take_5_by_5", "_take_5_by_1", "_take_5_by_3", "_take_2_by_2" }.Select(s => name + s), takes.Select(t => t.Name));
			Assert.Equal(3, takes.Count(t => t.Effects.Contains("UnitChangeOwner(" + obelisk.ID + ", 5)")));
			// The take by player 2 fires three other events, waking the other side's triggers.
			Assert.Equal(3, takes[3].Effects.Count(e => e.StartsWith("FireEvent")));
			// FireEvent addresses a trigger by its index in Triggers, so FindIndex supplies the
			// expected argument.
			int enable = map.Triggers.FindIndex(t => t.Name == name + "_invulnerable_enable");
			int disable = map.Triggers.FindIndex(t => t.Name == name + "_invulnerable_disable");
			// Enable and disable fire each other in turn; disable starts inactive, so only one is
			// armed at a time.
			Assert.Equal("FireEvent(" + disable + ")", map.Triggers[enable].Effects.Last());
			Assert.Equal("FireEvent(" + enable + ")", map.Triggers[disable].Effects.Last());
			Assert.False(map.Triggers[disable].Active);
		}
	}

	[Fact]
	public void ResourcesAndEnemyUnitsAreSpreadOverTheMap()
	{
		var map = Run(false);
		// Table row 0: huntables 2 per player (gaia included), 3 shore and 5 deep fish per player.
		Assert.Equal(12, Placed(map, "huntables").Count);
		Assert.Equal(2, Placed(map, "stone humans").Count);
		Assert.Equal(2, Placed(map, "stone ai").Count);
		// Shore fish total 15 = 3 × 5 players and deep fish 25 = 5 × 5, split over four groups
		// with the remainder going to the lowest indexes (4,4,4,3 and 7,6,6,6).
		foreach (var (kind, counts) in new[] { ("shore fish ", new[] { 4, 4, 4, 3 }), ("water fish ", new[] { 7, 6, 6, 6 }) })
			for (int index = 0; index < 4; index++)
			{
				var fish = Placed(map, kind + index);
				Assert.Equal(counts[index], fish.Count);
				// Group index picks a quadrant centre: 0 at (0.25, 0.25), 1 at (0.75, 0.25), 2 and
				// 3 on the 0.75 row. On a 485-meter map every fish must lie within 121.25 meters
				// of it, plus 0.01 of slack.
				float centreX = (index % 2 == 0 ? 0.25f : 0.75f) * map.MapSize, centreZ = (index < 2 ? 0.25f : 0.75f) * map.MapSize;
				Assert.All(fish, f => Assert.True(Math.Sqrt(Math.Pow(f.X - centreX, 2) + Math.Pow(f.Z - centreZ, 2)) <= 0.25 * map.MapSize + 0.01));
			}
		Assert.Equal(new[] { 4, 2, 2 }, new[] { "gr_nav_utilityboat", "gr_nav_medium", "gr_nav_heavy" }.Select(p => Protos(map, "ship").Count(s => s == p)));
		Assert.Equal(new[] { 5, 5, 10, 4 }, new[] { "gr_inf_light", "gr_inf_medium", "gr_eco_villager", "gr_bld_house" }
			.Select(p => Protos(map, "starting infantry").Count(s => s == p)));
	}

	[Fact]
	public void EnemyAIGetsEachIslandInMetersAndEachAttackIndexOnce()
	{
		var map = Run(false);
		var obelisks = map.Units.Where(u => u.Proto == "Qst_Obelisk").ToList();
		var islands = map.Areas.Where(a => a.Name.EndsWith(" village")).ToList();
		int n = obelisks.Count;
		var effects = Trigger(map, "AI func").Effects;
		// Effect layout: the initializer with n, then n x/z pairs in meters truncated by the int
		// cast, then n attack indices, then eight settings.
		Assert.Equal("AIFunc(2, initializeArrays, " + n + ")", effects[0]);
		for (int i = 0; i < n; i++)
		{
			Assert.Equal("AIFunc(2, addXCoord, " + (int)(islands[i].XFraction * map.MapSize) + ")", effects[1 + 2 * i]);
			Assert.Equal("AIFunc(2, addZCoord, " + (int)(islands[i].ZFraction * map.MapSize) + ")", effects[2 + 2 * i]);
		}
		// The third comma field of each index call is parsed; sorted, the indices must be exactly
		// 0 to n-1, each used once.
		var indices = effects.Skip(1 + 2 * n).Take(n).Select(e => int.Parse(e.Split(", ")[2].TrimEnd(')'))).ToList();
		Assert.Equal(Enumerable.Range(0, n), indices.OrderBy(i => i));
		Assert.Equal(new[] { "setPlayerToAttack, 4", "setSmallIslandStartIndex, 3", "setMaxVillageDistance, 250", "setAttackCheckInterval, 120",
			"setMinDefenseSize, 80", "setMaxDefenseSize, 150", "setDefenseSizeRate, 10", "beginIslandAttacks, -1" }.Select(s => "AIFunc(2, " + s + ")"),
			effects.Skip(1 + 3 * n));
		// One revealer is created for player 2 per obelisk.
		Assert.Equal(n, Trigger(map, "spyglass").Effects.Count(e => e.StartsWith("UnitCreate(2, SpyglassRevealer")));
	}

	[Fact]
	public void GameStartSetsAgesPopulationAndTech()
	{
		var map = Run(false);
		var ageUp = Trigger(map, "age up");
		Assert.True(ageUp.RunImmediately);
		Assert.Equal(new[] { "PlayerSetAge(1, 1)", "PlayerSetAge(2, 1)" }, ageUp.Effects);
		Assert.Equal(new[] { "ModifyProtounit(2, gr_bld_towncenter, PopCapAddition, 60)", "ModifyProtounit(2, gr_inf_heavy, PopulationCount, -50)",
			"ModifyProtounit(2, gr_arc_heavy, PopulationCount, -50)", "ModifyProtounit(2, gr_cav_heavy, PopulationCount, -50)",
			"ModifyProtounit(2, gr_nav_heavy, PopulationCount, -50)", "SetTechStatus(2, 996, 2)" }, Trigger(map, "UNIT_POP_FIXER_P2").Effects);
	}

	[Fact]
	public void BonusCampsSpawnWhileBonusUnitsIsOneAndAggressiveHumanEndsThem()
	{
		var map = Run(false);
		Assert.Equal(new[] { "QuestVarSet(BonusUnits, 1)" }, Trigger(map, "Initial Quest Vars").Effects);
		var camps = new[] { ("Camp1", 0.575f, "gr_inf_medium", 30), ("Camp2", 0.573f, "gr_arc_medium", 30), ("Camp3", 0.577f, "gr_cav_heavy", 15) };
		foreach (var (name, x, unit, count) in camps)
		{
			Area area = map.Areas.Single(a => a.Name == name);
			Assert.Equal((x, 0.02f, "Class Spawner"), (area.XFraction, area.ZFraction, area.Classes.Single().Name));
			Trigger spawn = Trigger(map, name + "_spawn");
			// Each spawn is gated on BonusUnits being 1 and on its own counter being below the cap
			// of 30, 30 or 15.
			Assert.Equal(new[] { "QuestVarCheck(BonusUnits, ==, 1)", "QuestVarCheck(" + name + "Spawned, <, " + count + ")" }, spawn.Conditions.Take(2));
			Assert.StartsWith("UnitCreate(2, " + unit + ", ", spawn.Effects[0]);
			// The last effect fires the trigger's own index, so spawning repeats until a condition
			// fails.
			Assert.Equal("FireEvent(" + map.Triggers.IndexOf(spawn) + ")", spawn.Effects.Last());
		}
		Trigger aggressive = Trigger(map, "Aggressive Human");
		// With Or set, either condition suffices: player 5 owning three obelisks, or one obelisk
		// within 350 of the AI start dummy unit. Setting BonusUnits to 0 then fails every spawn's
		// first condition.
		Assert.True(aggressive.Or);
		int aiStart = Placed(map, "dummy unit").Single().ID;
		Assert.Equal(new[] { "PlayerUnitCount(5, Qst_Obelisk, >=, 3)", "UnitsInArea(" + aiStart + ", 5, Qst_Obelisk, 350, >=, 1)" }, aggressive.Conditions);
		Assert.Equal(new[] { "QuestVarSet(BonusUnits, 0)" }, aggressive.Effects);
	}
}
