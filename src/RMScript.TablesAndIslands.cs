using System.Collections.Generic;
using AOMary;

public partial class RMScript : RandomMap
{
    public Dictionary<string, TerrainData> terrainList = new Dictionary<string, TerrainData>();
    public Dictionary<TerrainPickerRegionType, AnimalCollective> animalList = new Dictionary<TerrainPickerRegionType, AnimalCollective>();

    /// <summary>
    /// This class is created here but not configured in this file.
    /// </summary>
    private Class playerGroupingClass = new Class("player Grouping");

    private string m_PopupTextResourceBonus = "{61954}";

    // somewhat arbitrary index values.
    private int m_CurrentCTTriggerIndex = 1001;     // for CreateTimedTrigger sequences
    private int m_CurrentCampIndex = 1001;          // for UtilsCR functions
    private int m_CurrentGroupIndex = 1001;         // for UtilsCR functions
    private int m_CurrentForceCompleteIndex = 1;    // for UtilsCR functions
    private int m_CurrentObjectIndex = 1;           // for UtilsCO functions
    private int m_CurrentAreaIndex = 1;             // for UtilsCA functions

    // Maximum population. When this pop is reached, no new animals.
    private int m_MaxPopAllowed = 180;

    // staggered, frontline and t-formation tables
    private int[,] staggeredDistTable = new int[,]{   {0,   0,  0, 45},
                                                      {70,  0, 30, 60},
                                                      {70,  0, 30, 70},
                                                      {80, 40, 35, 95}};

    private int[,] frontlineDistTable = new int[,] {  {0,  0, 0,  45},
                                                      {0, 60, 37, 70},
                                                      {0, 60, 30, 90},
                                                      {35,70, 35, 100}};

    private int[,] tFormationDistTable = new int[,]{ {0,  0, 35},
                                                     {75, 40, 75},
                                                     {95, 40, 80},
                                                     {100,40, 80}};

    // staggerd start and attack order for 4P game
    private int[] defaultStaggeredOrder = new int[] { 0, 1, 2, 3 };

    // For the sake of having a consistant way of creating triggers, 
    // I'm creating this number system for CreateHistoricalTrigger
    private int m_CurrentCHTriggerIndex = 1001;

    // historical events - these are loaded with the sceanrio, not
    // the script. Offsets will be the same, so we store them here.
    // -1 values indicate these are disabled for this scenario. 
    private int m_TechStatusActive = 2;

    // the status of the tech if it can be obtained, but is not yet active.
    private int m_TechStatusObtainable = 1;

    /// <summary>
    /// There is one start entry per civilization, in the same order as the rows of the age tables
    /// below.
    /// </summary>
    private int[] m_TechData_Start = new int[] 
        { 74, 113, 780, 833,
        1916, 1420, 1576, 2364};
    private int[,] m_TechData_Age = new int[,] 
        { {0,1,2}, // egypt
        {110,111,112}, //sumerian
        {773,774,775}, //greek
        {830,831,832}, //roman
        {1917,1918,1919}, //celtic
        {1483,1418,1419}, //norse
        {1573,1574,1575}, //japanese
        {2365,2366,2367}}; //chinese
    private int[,] m_TechData_ChampionAge = new int[,] 
        { {0,1498,1179}, // egypt
        {110,111,112}, //sumerian
        {1777,1499,1181}, //greek
        {1757,1500,1180}, //roman
        {1917,1992,1993}, //celtic
        {1483,1501,1505}, // norse
        {1744,1646,1648}, // japanese
        {2365,2467,2468}}; // chinese
    /// <summary>
    /// A value of -1 marks an age slot with no dummy tech for that civilization.
    /// </summary>
    private int[,] m_TechData_DummyAge = new int[,] 
        { {-1,-1,-1}, // egypt
        {442,443,444}, // sumerian
        {-1,-1,-1},  //greek
        {-1,-1,-1}, // roman
        {-1,-1,-1},// celtic
        {1484,-1,-1}, // norse
        {-1,-1,-1}, // japanese
        {-1,-1,-1}}; // chinese

    public Class mClassVillages = new Class("Class Villages");


    private int navalMapSizeBaseSmall = 400;
    private int navalMapSizeBaseMedium = 485;
    private int navalMapSizeBaseLarge = 565;
    private int navalMapSizeBaseHuge = 650;
    private float navalMapSizeScaleTeamOfOne = 1.0f;
    /// <summary>
    /// These scales multiply the base naval map size by players per team. For example, a medium map
    /// with a team of two gives 485 * 1.125 = 545.6.
    /// </summary>
    private float navalMapSizeScaleTeamOfTwo = 1.125f;
    private float navalMapSizeScaleTeamOfThree = 1.25f;
    private float navalMapSizeScaleTeamOfFour = 1.425f;

    // Table of starting resources for naval games in size order given in scales order.
    // This table is referenced by map size which is set based on the number of people on the
    // team and then multiplied by the modifier placed in the above table for each team.
    private int[,] navalMapResourcesTable = new int[,]{       //{a, b, x, y, sx, sy, fx, fy, fish, shallow, deep}
                                                               { 2,  1,  2,  2,  1,  3,  0,  3,  0,  3,  5},      // 1 player per island      (1 player total)
                                                               { 3,  2,  3,  4,  1,  4,  0,  4,  0,  5,  8},      // 2 players per island     (2 players total)
                                                               { 4,  3,  4,  5,  2,  5,  0,  5,  0,  8, 12}};    // 3 players per island     (3 players total)

    // This table is used by the mission map loader to randomly load a valid skirmish map.
    private mapLoaderMapTypes[] skirmishMapTypes = new mapLoaderMapTypes[]{
                                                                                   mapLoaderMapTypes.eOasisMapType,
                                                                                   mapLoaderMapTypes.eCoastalMapType,
                                                                                   mapLoaderMapTypes.eBlackForestMapType,
                                                                                   mapLoaderMapTypes.eEqualFootingMapType,
                                                                                   mapLoaderMapTypes.eBigIslandMapType,
                                                                                   mapLoaderMapTypes.eDuelingIslandsMapType,
                                                                                   mapLoaderMapTypes.eTreasureIslandMapType,
                                                                                   mapLoaderMapTypes.eShelteredPassMapType,
                                                                                   mapLoaderMapTypes.eMountainCrossingMapType,
                                                                                   mapLoaderMapTypes.eKingOfTheHillMapType,
                                                                                   mapLoaderMapTypes.eBanditCanyonMapType,
                                                                                   mapLoaderMapTypes.eArabiaMapType,
                                                                                   mapLoaderMapTypes.eWoodlandMazeMapType,
                                                                                   mapLoaderMapTypes.eWetlandsMapType,
                                                                                   mapLoaderMapTypes.eFertileValleyMapType,
                                                                                   mapLoaderMapTypes.eGoldRushMapType,
                                                                                   mapLoaderMapTypes.eNoMansLandMapType,
                                                                                   mapLoaderMapTypes.eResourceWarMapType,
                                                                                   mapLoaderMapTypes.eSwampPassMapType,
                                                                                   mapLoaderMapTypes.eHighlandsMapType,
                                                                                   mapLoaderMapTypes.eGreatLakeMapType,
                                                                                   mapLoaderMapTypes.eMarshlandsMapType,
                                                                                   mapLoaderMapTypes.ePersianQuarriesMapType,
                                                                                   mapLoaderMapTypes.eWildwoodsMapType,
                                                                                   mapLoaderMapTypes.eBabylonianBasinMapType,
                                                                                   mapLoaderMapTypes.eSavannahMapType,
                                                                                   mapLoaderMapTypes.eNewInlandMapType,
                                                                                   mapLoaderMapTypes.eTwizzletopMountainMapType,
                                                                                   mapLoaderMapTypes.eLowlandGrovesMapType,
                                                                                   mapLoaderMapTypes.eWateringHoleMapType,
                                                                                   mapLoaderMapTypes.eGhostLakeMapType,
                                                                                   mapLoaderMapTypes.eTundraMapType,
                                                                                   mapLoaderMapTypes.eAcropolisMapType,
                                                                                   mapLoaderMapTypes.eBanditHideoutMapType,
                                                                                   mapLoaderMapTypes.eCampLagoonMapType,
                                                                                   mapLoaderMapTypes.eFourLakesMapType,
                                                                                   mapLoaderMapTypes.eHillFortMapType,
                                                                                   mapLoaderMapTypes.eOverpassMapType,
                                                                                   mapLoaderMapTypes.eRiverNileMapType,
                                                                                   mapLoaderMapTypes.eSpiralValleyMapType,
                                                                                   mapLoaderMapTypes.eTeutoburgForestMapType,
                                                                                   mapLoaderMapTypes.eGrasslandsMapType,
                                                                                   mapLoaderMapTypes.eRandomMapType
                                                                               };

    // A list of player islands for the naval maps.
    List<Area> navalPlayerIslands = new List<Area>();

    Area createNavalScenarioIsland(List<Constraint> constraints, string islandName,
        float x, float z, float minFraction, float maxFraction, bool sandbar = false)
    {
        // Build an influence list.
        var influence_points = new List<InfluencePoint>();

        // The random offset range is the min fraction plus 2.5 times the size span. For example,
        // min 0.02 and max 0.04 give 0.02 + 0.02 * 2.5 = 0.07, so each extra point may lie up to
        // 0.07 of the map from the centre on each axis.
        var spread = minFraction + (maxFraction - minFraction) * 2.5f;

        // Non-sandbar islands get the centre, three jittered points and one diagonal point.
        // Sandbars get the centre plus two diagonal points at different distances.
        if (!sandbar)
        {
            // The base island. Always kept for non-sandbars.
            influence_points.Add(new InfluencePoint(x, z));

            // The common points for the optional land stuff.
            influence_points.Add(new InfluencePoint(x + RandFloat(-spread, spread), z + RandFloat(-spread, spread)));
            influence_points.Add(new InfluencePoint(x + RandFloat(-spread, spread), z + RandFloat(-spread, spread)));
            influence_points.Add(new InfluencePoint(x + RandFloat(-spread, spread), z + RandFloat(-spread, spread)));
            // This point is pulled diagonally toward lower x and z by cCliffVsCliffDist on each
            // axis, so the island stretches in that direction before jitter.
            influence_points.Add(new InfluencePoint(
                x - XMetersToFraction(cCliffVsCliffDist) + RandFloat(-spread, spread),
                z - ZMetersToFraction(cCliffVsCliffDist) + RandFloat(-spread, spread)));
        }
        else
        {
            // The base island.
            influence_points.Add(new InfluencePoint(x, z));

            // The point required for sandbars.
            influence_points.Add(new InfluencePoint(
                x - XMetersToFraction(cCliffVsCliffDist) + RandFloat(-spread, spread),
                z - ZMetersToFraction(cCliffVsCliffDist) + RandFloat(-spread, spread)));

            // The optional land point.
            influence_points.Add(new InfluencePoint(
                x - XMetersToFraction(cMinePlayerDist - 20) + RandFloat(-spread, spread),
                z - ZMetersToFraction(cMinePlayerDist - 20) + RandFloat(-spread, spread)));
        }

        var ourIsland = new Area(islandName);
        // Failure warnings are off because a failed build is reported through the null return.
        ourIsland.SetWarnFailure(false);
        // Both fractions are also the inputs to spread above, so changing them alters the island's
        // shape as well as its size.
        ourIsland.SetSize(minFraction, maxFraction);
        ourIsland.SetBaseHeight(3f);
        ourIsland.SetMix(baseMix);
        // The influences were already determined, so no need to do it again here.
        influence_points.ForEach(p => ourIsland.AddInfluencePoint(p.xFraction, p.zFraction));
        ourIsland.SetElevationType(ElevationType.ELEVATION_TYPE_GENTLE_HILLS);
        ourIsland.SetElevationNoiseParams(0.02f, 7, 0.65f, 0.0f, 1.0f);
        // High coherence prevents any isolated puddles of unconnected land near the beach from forming.
        ourIsland.SetCoherence(0.55f);
        ourIsland.SetSmoothDistance(10);
        // Membership in mClassIsland lets later constraints keep distance from this island.
        ourIsland.AddToClass(mClassIsland);
        ourIsland.SetHeightBlend(2);
        ourIsland.SetLocation(x, z);
        // A null list means the island is built with no extra constraints.
        if (constraints != null)
        {
            foreach (Constraint constraint in constraints)
            {
                ourIsland.AddConstraint(constraint);
            }
        }

        // When Build fails, the method returns null before any units or triggers are created, so
        // callers must handle a null island.
        if (!ourIsland.Build())
        {
            return null;
        }

        ObjectDef starterObeliskUnit = new ObjectDef(islandName + "units");
        starterObeliskUnit.AddItem("Qst_Obelisk", 1, 2);
        starterObeliskUnit.AddToClass(cStorehouseClass);
        // Place the obelisk for player 4
        starterObeliskUnit.PlaceAtLoc(4, x, z, 1);
        // The ID of the first placed obelisk is the anchor for the village triggers and both
        // invulnerability triggers. If the item count or placement changes, check that index 0
        // still refers to an obelisk.
        int starterObeliskUnitID = starterObeliskUnit.GetUnitPlaced(0);

        // add any warriors
        ObjectDef warriorsInGuardPosition = new ObjectDef(islandName + "defenders");
        warriorsInGuardPosition.AddItem("eg_inf_axeman", 3, 5);
        warriorsInGuardPosition.AddItem("eg_arc_slinger", 3, 5);
        // The guards share the obelisk's location and owner. Between three and five of each type
        // are placed.
        warriorsInGuardPosition.PlaceAtLoc(4, x, z, 1);
        // Create an army and add the warriors to it
        int warriorsInGuardPositionID = CreateArmy(4, islandName + "army");
        // The army is filled from every unit placed by this definition, so every added item
        // becomes part of the guard army.
        AddUnitsToArmy(4, warriorsInGuardPositionID, warriorsInGuardPosition.mID);

        // Player 3 joins the trigger player list and the first activation group only when human.
        // Otherwise the village logic reacts to players 1, 2 and 5 alone.
        bool isTeamHuman = IsPlayerHuman(3);
        // list of player numbers
        List<int> teamPlayerNumberList = new List<int> { 1, 2, 5 };
        // list of lists of armies that need to be activated
        List<List<int>> teamArmyActivationList = new List<List<int>> { new List<int> { 5, 1 }, new List<int> { 2 } };
        // for team human
        if (isTeamHuman)
        {
            // add 3 to list of player numbers
            teamPlayerNumberList.Add(3);
            // add 3 to the 5, 1 list
            teamArmyActivationList[0].Add(3);
        }
        // sets up the logic for these small villages.
        var smallVillageDataSet = new UtilsCV_VillageDataSet();
        // how big will the villages be.  Has an effect on the size of the container area
        smallVillageDataSet.VillageSize = 12;
        
        // Player 4 owns both the obelisk and the guard army. The army ID and obelisk ID must come
        // from the placements above.
        UtilsCV_CreateLoopingVillageTriggersFromArmyNames(islandName, teamPlayerNumberList, 4, 4,
            warriorsInGuardPositionID, starterObeliskUnitID,
            x, z, smallVillageDataSet, true, teamArmyActivationList, null, false);
        // -------------------------------------------
        // Create triggers to make the obelisk invincible while any of the players are within 45 meters
        // Invincibility trigger
        int trigIndex = CreateTrigger(islandName + "_invulnerable_enable");
        // disabled trigger for disabling invincibility
        int disabledtrigIndex = CreateTrigger(islandName + "_invulnerable_disable");
        // Invincibility trigger
        SwitchToTrigger(trigIndex);
        // With OR set, one player having at least one unit near the obelisk is enough to fire this
        // trigger.
        SetTriggerOr(true);
        // Without the default Always condition, the trigger waits on the unit-area conditions
        // below.
        RemoveTriggerCondition("Always");
        // Both triggers share priority 3 so neither is evaluated ahead of the other.
        SetTriggerPriority(3);
        // run trigger if units are within distance.
        TriggerCondition_UnitsInArea(starterObeliskUnitID, 1, "Unit", cMinePlayerDist, ">=", 1);
        TriggerCondition_UnitsInArea(starterObeliskUnitID, 2, "Unit", cMinePlayerDist, ">=", 1);
        TriggerCondition_UnitsInArea(starterObeliskUnitID, 3, "Unit", cMinePlayerDist, ">=", 1);
        // make Invulnerable
        TriggerEffect_UnitMakeInvulnerable(starterObeliskUnitID, "true");
        // -------------------------------------------
        TriggerEffect_FireEvent(disabledtrigIndex);
        // Disabled Trigger to turn off invincibility
        SwitchToTrigger(disabledtrigIndex);
        // This trigger starts inactive and is only woken by the enable trigger's FireEvent. Each
        // trigger then fires the other, so invulnerability toggles back and forth for as long as
        // the game runs.
        SetTriggerActive(false);
        SetTriggerPriority(3);
        // run trigger if no units are within distance.
        TriggerCondition_UnitsInArea(starterObeliskUnitID, 1, "Unit", cMinePlayerDist, "==", 0);
        TriggerCondition_UnitsInArea(starterObeliskUnitID, 2, "Unit", cMinePlayerDist, "==", 0);
        TriggerCondition_UnitsInArea(starterObeliskUnitID, 3, "Unit", cMinePlayerDist, "==", 0);
        // make vulnerable
        TriggerEffect_UnitMakeInvulnerable(starterObeliskUnitID, "false");
        // -------------------------------------------
        TriggerEffect_FireEvent(trigIndex);
        // -------------------------------------------
        return ourIsland;
    }
}
