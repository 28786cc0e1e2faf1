using System;
using System.Collections.Generic;
using System.Linq;
using AOMary;

public partial class RMScript : RandomMap
{
	/// <summary>
	/// Proto name prefixes, one per civilization in the order of the m_TechData_ tables, and the
	/// names of the unit tiers 1 to 3 that the UtilsCH_GetCivUnitBuiltBy_ helpers ask for.
	/// </summary>
	private string[] m_CivProtoPrefixes = new string[] { "eg", "su", "gr", "ro", "ce", "no", "ja", "ch" };
	private string[] m_UnitTierNames = new string[] { "light", "medium", "heavy" };

	/// <summary>How a village is made.</summary>
	public class UtilsCV_VillageDataSet
	{
		// The village's container area and the reach of its triggers grow with this.
		public int VillageSize;
	}

	// ****************************************************************
	// ************************* CIV HELPERS **************************
	// ****************************************************************

	/// <summary>A proto name for the player's civ, in the form "eg_inf_axeman".</summary>
	string UtilsCH_GetCivProto(int playerID, string kind, string name)
	{
		return m_CivProtoPrefixes[GetPlayerCiv(playerID)] + "_" + kind + "_" + name;
	}

	string UtilsCH_GetCivFactory_NAV01(int playerID) { return UtilsCH_GetCivProto(playerID, "bld", "dock"); }
	string UtilsCH_GetGuardtower(int playerID) { return UtilsCH_GetCivProto(playerID, "bld", "guardtower"); }
	string UtilsCH_GetHouse(int playerID) { return UtilsCH_GetCivProto(playerID, "bld", "house"); }
	string UtilsCH_GetTownCenter(int playerID) { return UtilsCH_GetCivProto(playerID, "bld", "towncenter"); }
	string UtilsCH_GetUtilityBoat(int playerID) { return UtilsCH_GetCivProto(playerID, "nav", "utilityboat"); }
	string UtilsCH_GetVillager(int playerID) { return UtilsCH_GetCivProto(playerID, "eco", "villager"); }

	/// <summary>A unit of a tier from lowTier to highTier (1 to 3) that the player's given factory builds.</summary>
	string UtilsCH_GetCivUnitBuiltBy(int playerID, string kind, int lowTier, int highTier)
	{
		return UtilsCH_GetCivProto(playerID, kind, m_UnitTierNames[RandInt(lowTier, highTier) - 1]);
	}

	string UtilsCH_GetCivUnitBuiltBy_NAV01(int playerID, int lowTier, int highTier) { return UtilsCH_GetCivUnitBuiltBy(playerID, "nav", lowTier, highTier); }
	string UtilsCH_GetCivUnitBuiltBy_INF01(int playerID, int lowTier, int highTier) { return UtilsCH_GetCivUnitBuiltBy(playerID, "inf", lowTier, highTier); }
	string UtilsCH_GetCivUnitBuiltBy_ARC01(int playerID, int lowTier, int highTier) { return UtilsCH_GetCivUnitBuiltBy(playerID, "arc", lowTier, highTier); }
	string UtilsCH_GetCivUnitBuiltBy_CAV01(int playerID, int lowTier, int highTier) { return UtilsCH_GetCivUnitBuiltBy(playerID, "cav", lowTier, highTier); }

	/// <summary>The player's costly units: the top tier of each factory.</summary>
	List<string> UtilsCH_GetHighPopCostUnits(int playerID)
	{
		return new List<string> { "inf", "arc", "cav", "nav" }.Select(kind => UtilsCH_GetCivUnitBuiltBy(playerID, kind, 3, 3)).ToList();
	}

	// ****************************************************************
	// ************************* CAMPS ********************************
	// ****************************************************************

	/// <summary>
	/// Makes a camp at (x, z): an area of campRadius meters in campClass, named with
	/// m_CurrentAreaIndex, the camp building when campProto is given, and a trigger that creates
	/// unitProto for the player every spawnInterval seconds while questVar is 1, up to maxUnits.
	/// </summary>
	void UtilsCA_MakeCampAtLoc(int playerID, string campProto, string unitProto, float campRadius, float spawnInterval,
	                           string campName, Class campClass, float x, float z, string questVar, int maxUnits)
	{
		string name = (campName == "" ? "Camp" : campName) + m_CurrentAreaIndex++;
		Area camp = new Area(name);
		camp.SetLocation(x, z);
		float campSize = AreaTilesToFraction((float)Math.PI * campRadius * campRadius);
		camp.SetSize(campSize, campSize);
		camp.AddToClass(campClass);
		camp.Build();
		if (campProto != "")
		{
			ObjectDef building = new ObjectDef(name + " building");
			building.AddItem(campProto, 1);
			building.PlaceAtLoc(playerID, x, z);
		}

		// The camp counts its units in a quest variable of its own, and the trigger fires itself
		// again after each unit.
		string countVar = name + "Spawned";
		int spawnTrigger = CreateTrigger(name + "_spawn");
		RemoveTriggerCondition("Always");
		TriggerCondition_QuestVarCheck(questVar, "==", 1);
		TriggerCondition_QuestVarCheck(countVar, "<", maxUnits);
		TriggerCondition_Timer(spawnInterval);
		TriggerEffect_UnitCreate(playerID, unitProto, GetTriggerLocationString(XFractionToMeters(x), ZFractionToMeters(z)));
		TriggerEffect_QuestVarModify(countVar, "+", 1);
		TriggerEffect_FireEvent(spawnTrigger);
	}

	// ****************************************************************
	// ************************* VILLAGES *****************************
	// ****************************************************************

	/// <summary>
	/// Makes a village around centerUnitID at (x, z): its area in mClassVillages, a trigger that
	/// activates the guard army when a listed player's units come near, and for each player of each
	/// activation group a trigger that gives the centre unit to the group's first player when that
	/// player's units stand there with no guards and none of the other groups' units. With loop,
	/// each take wakes the other groups' take triggers, so the village can change hands again.
	/// Each take also fires triggersToFireOnTake; startInactive leaves the triggers for another
	/// trigger to wake.
	/// </summary>
	void UtilsCV_CreateLoopingVillageTriggersFromArmyNames(string villageName, List<int> playerIDs, int villageOwner,
	                                                       int armyOwner, int armyID, int centerUnitID, float x, float z,
	                                                       UtilsCV_VillageDataSet villageData, bool loop,
	                                                       List<List<int>> activationGroups, List<int> triggersToFireOnTake,
	                                                       bool startInactive)
	{
		float radius = villageData.VillageSize * 3.0f;
		Area village = new Area(villageName + " village");
		village.SetLocation(x, z);
		float villageSize = AreaTilesToFraction((float)Math.PI * radius * radius);
		village.SetSize(villageSize, villageSize);
		village.SetAsPlayersArea(villageOwner);
		village.AddToClass(mClassVillages);
		village.Build();

		CreateTrigger(villageName + "_army_activate");
		SetTriggerOr(true);
		RemoveTriggerCondition("Always");
		SetTriggerActive(!startInactive);
		playerIDs.ForEach(p => TriggerCondition_UnitsInArea(centerUnitID, p, "Military", radius, ">=", 1));
		TriggerEffect_ArmyActivate(armyOwner, armyID);

		var takeTriggers = new List<(int index, List<int> group)>();
		foreach (List<int> group in activationGroups)
		{
			foreach (int playerID in group)
			{
				takeTriggers.Add((CreateTrigger(villageName + "_take_" + group[0] + "_by_" + playerID), group));
				RemoveTriggerCondition("Always");
				SetTriggerActive(!startInactive);
				TriggerCondition_UnitsInArea(centerUnitID, playerID, "Military", radius, ">=", 1);
				TriggerCondition_UnitsInArea(centerUnitID, armyOwner, "Military", radius, "==", 0);
				foreach (int other in playerIDs.Except(group))
					TriggerCondition_UnitsInArea(centerUnitID, other, "Military", radius, "==", 0);
				TriggerEffect_UnitChangeOwner(centerUnitID, group[0]);
				if (triggersToFireOnTake != null)
					triggersToFireOnTake.ForEach(t => TriggerEffect_FireEvent(t));
			}
		}
		if (loop)
		{
			foreach (var take in takeTriggers)
			{
				SwitchToTrigger(take.index);
				foreach (var other in takeTriggers.Where(o => o.group != take.group))
					TriggerEffect_FireEvent(other.index);
			}
		}
	}
}
