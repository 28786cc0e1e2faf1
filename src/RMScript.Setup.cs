/*
 * Holds the map script's setup: the map type and mine size enums and the placeholder types it
 * names, the distance constants, the class and constraint fields that the placement helpers share,
 * and the entry point. GenerateMap sizes the map from the size setting and the number of humans on
 * the main island, then hands over to createNavalScenarioMap. createMapConstraints reads the
 * player and forest class fields, so createRandomMapClasses has to run before it; otherwise those
 * constraints get null classes. Each constraint field stays null until createMapConstraints runs,
 * and is then shared by every placement that adds it.
 */
using System.Collections.Generic;
using AOMary;

/// <summary>The map types that the mission map loader can pick from.</summary>
public enum mapLoaderMapTypes
{
	eOasisMapType, eCoastalMapType, eBlackForestMapType, eEqualFootingMapType, eBigIslandMapType,
	eDuelingIslandsMapType, eTreasureIslandMapType, eShelteredPassMapType, eMountainCrossingMapType,
	eKingOfTheHillMapType, eBanditCanyonMapType, eArabiaMapType, eWoodlandMazeMapType, eWetlandsMapType,
	eFertileValleyMapType, eGoldRushMapType, eNoMansLandMapType, eResourceWarMapType, eSwampPassMapType,
	eHighlandsMapType, eGreatLakeMapType, eMarshlandsMapType, ePersianQuarriesMapType, eWildwoodsMapType,
	eBabylonianBasinMapType, eSavannahMapType, eNewInlandMapType, eTwizzletopMountainMapType,
	eLowlandGrovesMapType, eWateringHoleMapType, eGhostLakeMapType, eTundraMapType, eAcropolisMapType,
	eBanditHideoutMapType, eCampLagoonMapType, eFourLakesMapType, eHillFortMapType, eOverpassMapType,
	eRiverNileMapType, eSpiralValleyMapType, eTeutoburgForestMapType, eGrasslandsMapType, eRandomMapType
}

public enum mapMineSizes { eMaxMine }

public class TerrainData { }

public class AnimalCollective { }

public enum TerrainPickerRegionType { }

public partial class RMScript : RandomMap
{
	const float cAvoidHillDist = 10;
	const float cCliffVsCliffDist = 20;
	const float cFishVsFishDist = 15;
	const float cPredatorVsPredatorDist = 40;
	// Mines keep this far from players, and an island's obelisk is invulnerable while players' units stand this near it.
	const float cMinePlayerDist = 45;

	private Class cStorehouseClass;
	public Class mClassIsland, mClassPlayer, mClassForest, mClassSpawner;

	private string baseMix = "GrassMix";
	private string forestType = "MixedForest";
	private int suggestedHuntableNum = 4;

	Constraint mAvoidAll, mAvoidWater, mAvoidLand, mAvoidForest, mForestAvoidWater, mForestVsForest,
		mMediumPlayerConstraint, mFarPlayerConstraint, mMinesAvoidPlayers, mGoldVsGold, mStoneVsStone,
		mDeerVsDeer, mDeerVsGold, mDeerVsStone, mDeerVsTree, mDeerPlayerGroupingConstraint,
		mPredatorVsPredator, mPredatorVsForest, mDangerousVsDangerous, mDangerousVsForest,
		mBerryVsBerry, mBerryVsForest, mFishVsFish, mFishNearShore;


	/// <summary>
	/// The host's entry. The map's side is the base size for the map size setting times the scale
	/// for the players on the humans' island: one, or two when player 3 is human.
	/// </summary>
	public override void GenerateMap()
	{
		// cMapSizeSetting indexes this table, so it must be 0 to 3 (small to huge); any other
		// value throws IndexOutOfRangeException here.
		int[] sizeBases = { navalMapSizeBaseSmall, navalMapSizeBaseMedium, navalMapSizeBaseLarge, navalMapSizeBaseHuge };
		// Only the first two scales are ever read, because playersPerIsland is 1 or 2.
		float[] teamScales = { navalMapSizeScaleTeamOfOne, navalMapSizeScaleTeamOfTwo, navalMapSizeScaleTeamOfThree, navalMapSizeScaleTeamOfFour };
		int playersPerIsland = IsPlayerHuman(3) ? 2 : 1;
		// The product is truncated to whole meters: with setting 1 and player 3 human, the size is
		// (int)(navalMapSizeBaseMedium * navalMapSizeScaleTeamOfTwo).
		SetMapSize((int)(sizeBases[cMapSizeSetting] * teamScales[playersPerIsland - 1]));
		// The fourth argument, 0 or 1, is the same index that picked the team scale.
		createNavalScenarioMap(mapLoaderMapTypes.eBigIslandMapType, navalMapResourcesTable, cStartingResources,
		                       playersPerIsland - 1, cMapSizeSetting);
	}


	void createRandomMapClasses()
	{
		mClassIsland = new Class("Class Island");
		mClassPlayer = new Class("Class Player");
		mClassForest = new Class("Class Forest");
		mClassSpawner = new Class("Class Spawner");
	}


	/// <summary>
	/// Makes the map's constraints from their distances in meters. Deer keep the medium player
	/// distance from the start groupings, and the far player distance grows 10 with each map size.
	/// </summary>
	void createMapConstraints(float avoidAllDist, float avoidWaterDist, float avoidLandDist, float farPlayerDist,
	                          float mediumPlayerDist, float goldVsGoldDist, float forestAvoidWaterDist, float forestVsForestDist,
	                          float stoneVsStoneDist, float deerVsDeerDist, float deerVsMinesDist, float deerVsTreeDist,
	                          float berryVsBerryDist, float predatorVsForestDist, float dangerousVsForestDist,
	                          float dangerousVsDangerousDist, float berryVsForestDist, float predatorVsPredatorDist,
	                          float avoidForestDist, float fishNearShoreDist, float minesAvoidPlayersDist, int mapSize)
	{
		mAvoidAll = new TypeDistanceConstraint("avoid all", "All", avoidAllDist);
		// Avoid water and forest avoid water test the same terrain and differ only in distance, so
		// forests can keep their own margin from water.
		mAvoidWater = new TerrainDistanceConstraint("avoid water", "Water", true, avoidWaterDist);
		mAvoidLand = new TerrainDistanceConstraint("avoid land", "Land", true, avoidLandDist);
		// Example: a farPlayerDist of 60 with mapSize 3 gives 60 + 10 * 3 = 90 meters.
		mFarPlayerConstraint = new ClassDistanceConstraint("far from players", mClassPlayer, farPlayerDist + 10 * mapSize);
		mMediumPlayerConstraint = new ClassDistanceConstraint("medium from players", mClassPlayer, mediumPlayerDist);
		mDeerPlayerGroupingConstraint = new ClassDistanceConstraint("deer avoid player groupings", playerGroupingClass, mediumPlayerDist);
		mGoldVsGold = new TypeDistanceConstraint("gold vs gold", "MineGold", goldVsGoldDist);
		mForestAvoidWater = new TerrainDistanceConstraint("forest avoid water", "Water", true, forestAvoidWaterDist);
		mForestVsForest = new ClassDistanceConstraint("forest vs forest", mClassForest, forestVsForestDist);
		mStoneVsStone = new TypeDistanceConstraint("stone vs stone", "MineStone", stoneVsStoneDist);
		mDeerVsDeer = new TypeDistanceConstraint("deer vs deer", "Huntable", deerVsDeerDist);
		// Deer keep one distance from gold and stone alike, since both constraints are built from
		// deerVsMinesDist.
		mDeerVsGold = new TypeDistanceConstraint("deer vs gold", "MineGold", deerVsMinesDist);
		mDeerVsStone = new TypeDistanceConstraint("deer vs stone", "MineStone", deerVsMinesDist);
		mDeerVsTree = new TypeDistanceConstraint("deer vs tree", "Tree", deerVsTreeDist);
		mBerryVsBerry = new TypeDistanceConstraint("berry vs berry", "BerryBush", berryVsBerryDist);
		mPredatorVsForest = new ClassDistanceConstraint("predator vs forest", mClassForest, predatorVsForestDist);
		mDangerousVsForest = new ClassDistanceConstraint("dangerous vs forest", mClassForest, dangerousVsForestDist);
		mDangerousVsDangerous = new TypeDistanceConstraint("dangerous vs dangerous", "HuntableDangerous", dangerousVsDangerousDist);
		mBerryVsForest = new ClassDistanceConstraint("berry vs forest", mClassForest, berryVsForestDist);
		mPredatorVsPredator = new TypeDistanceConstraint("predator vs predator", "AnimalPredator", predatorVsPredatorDist);
		mAvoidForest = new ClassDistanceConstraint("avoid forest", mClassForest, avoidForestDist);
		mFishNearShore = new TerrainMaxDistanceConstraint("fish near shore", "Land", true, fishNearShoreDist);
		// The distance comes from minesAvoidPlayersDist; cMinePlayerDist is not read here.
		mMinesAvoidPlayers = new ClassDistanceConstraint("mines avoid players", mClassPlayer, minesAvoidPlayersDist);
		// Fish spacing takes the constant, not a parameter, so it stays 15 meters whatever the
		// caller passes.
		mFishVsFish = new TypeDistanceConstraint("fish vs fish", "Fish", cFishVsFishDist);
	}
}
