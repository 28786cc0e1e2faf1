/*
 * Builds a two-sided naval scenario map. createNavalScenarioMap sets up placement constraints and
 * places the players. It builds a west-edge human island and a south-edge enemy island, then
 * scatters big islands, sandbars and small islands by rejection sampling and stocks them with
 * resources. It finishes with triggers that pass every accepted island centre to player 2's AI and
 * set ages, revealers, quest variables and camps. The two player islands go into
 * navalPlayerIslands in build order, and placeNavalScenarioTreesOnIslands reads that list by
 * playerID - 1, so it only works after both islands exist. PopFixer adds a per-player trigger that
 * adjusts population values, and createNavalPlayerIslands is a standalone island builder that also
 * appends to navalPlayerIslands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AOMary;

public partial class RMScript : RandomMap
{
	/// <summary>
	/// Generates the whole map in one pass. settingMapResources picks the mapResourcesTable row:
	/// column 2 scales huntables, column 9 shore fish and column 10 deep-water fish. settingMapSize
	/// adds 250 tiles per step to each player island. The steps must keep their order: player
	/// islands are built before their forests, and island centres are collected before the AI
	/// triggers read them.
	/// </summary>
	void createNavalScenarioMap(mapLoaderMapTypes settingMapType, int[,] mapResourcesTable, int settingStartingResources,
	                            int settingMapResources, int settingMapSize)
	{
		// ****************************************************************
		// ********************** MAP SETUP SECTION ***********************
		// ****************************************************************

		createRandomMapClasses();
		// Created on every call; the island-centre distance constraints built later measure
		// against this class.
		cStorehouseClass = new Class("Storehouses");

		// ***********************
		// ******* General *******
		// ***********************
		createMapConstraints(5, cAvoidHillDist, 10, 100, 70, 60, 10, 30, 40, 60,
		                     25, 5, 30, 20, 20, 25, 10, cPredatorVsPredatorDist,
		                     5,
		                     2, cMinePlayerDist, settingMapSize);

		// Island constraints keep cPredatorVsPredatorDist from Land terrain and 120 from any other
		// mClassIsland area.
		Constraint islandsAvoidLand = new TerrainDistanceConstraint("Islands avoid land", "Land", true, cPredatorVsPredatorDist);
		Constraint islandsAvoidIslands = new ClassDistanceConstraint("Islands avoid island", mClassIsland, 120);
		islandsAvoidIslands.SetBufferDistance(140);
		List<Constraint> islandConstraints = new List<Constraint> {
			islandsAvoidLand,
			islandsAvoidIslands,
		};


		List<Constraint> navalCenterIslandForestConstraints = new List<Constraint> {
			mAvoidAll,
			mForestAvoidWater,
			mMediumPlayerConstraint,
		};

		List<Constraint> goldConstraints = new List<Constraint>() {
			mAvoidAll,
			mMinesAvoidPlayers,
			mGoldVsGold,
			mAvoidWater,
		};

		List<Constraint> stoneConstraints = new List<Constraint>() {
			mAvoidAll,mStoneVsStone,mAvoidWater
		};
		
		List<Constraint> deerConstraints = new List<Constraint>() {
			mDeerVsDeer,
			mDeerVsGold,
			mDeerVsStone,
			mDeerVsTree,
			mAvoidWater,
			mDeerPlayerGroupingConstraint
		};

		List<Constraint> predatorConstraints = new List<Constraint>() {
			mAvoidAll,
			mAvoidWater,
			mPredatorVsPredator,
			mPredatorVsForest,
			mFarPlayerConstraint
		};

		List<Constraint> dangerousConstraints = new List<Constraint>() {
			mAvoidAll,
			mAvoidWater,
			mDangerousVsDangerous,
			mDangerousVsForest,
			mDeerPlayerGroupingConstraint
		};

		List<Constraint> berryConstraints = new List<Constraint>() {
			mAvoidAll,
			mAvoidWater,
			mMediumPlayerConstraint,
		};

		List<Constraint> nearbyBerryConstraints = new List<Constraint>() {
			mAvoidAll,
			mAvoidWater,
			mBerryVsBerry,
			mBerryVsForest,
			mFarPlayerConstraint,
		};

		List<Constraint> shoreFishConstraints = new List<Constraint>() {
			mFishVsFish,
			mFishNearShore,
			mAvoidLand
		};

		List<Constraint> waterFishConstraints = new List<Constraint>() {
			mFishVsFish,
			mAvoidLand
		};

		

		// ****************************************************************
		// ************************ PLAYER PLACEMENT **********************
		// ****************************************************************
		SetStatusText("", 0.3f);

		// Player 3 counts as present only when it is human; this flag gates its start spot,
		// grouping, resources, coop stone mine and age-up.
		bool isThreePlayerMap = IsPlayerHuman(3);

		// Locations are map fractions. Player 2 sits on the south edge at (0.55, 0.075), near the
		// enemy island centre (0.625, 0.05).
		PlacePlayer(2, 0.55f, 0.75f / 10);
		// Player 1 mirrors player 2 on the west edge at (0.075, 0.55), beside the human island at
		// (0.05, 0.625); player 3 sits further north on that same edge at (0.075, 0.7).
		PlacePlayer(1, 0.75f / 10, 0.55f);
		if (isThreePlayerMap)
			PlacePlayer(3, 0.75f / 10, 0.7f);

		// Walks players 1 to cNumberPlayers - 2, skipping team 2 and skipping player 3 unless it
		// is human. Each remaining player gets a 200-tile, single-blob quest area centred on its
		// start, with failure warnings off.
		for (int i = 1; i < cNumberPlayers - 1; i++)
		{
			if (GetPlayerTeam(i) != 2 && (i != 3 || isThreePlayerMap))
			{
				Area circleArea = new Area("Player" + i);
				circleArea.SetAsPlayersArea(i);
				circleArea.SetSize(AreaTilesToFraction(200), AreaTilesToFraction(200));
				circleArea.AddToClass(mClassPlayer);
				circleArea.SetCoherence(1);
				circleArea.SetMinBlobs(1);
				circleArea.SetMaxBlobs(1);
				circleArea.SetToPlayerLoc(i);
				circleArea.SetWarnFailure(false);
				circleArea.SetQuest(true);
				circleArea.Build();
			}
		}



		// ****************************************************************
		// ****** ISLAND PLAYER SPAWN ISLANDS & TOWN CENTER PLACEMENT *****
		// ****************************************************************

		float playerIslandTiles = AreaTilesToFraction(7750 + settingMapSize * 250);

		// Island size comes from playerIslandTiles, 7750 + 250 × settingMapSize tiles; for
		// example, size 2 gives 8250 tiles, converted to a fraction.
		Area playerIsland = new Area("Island Player humans");
		playerIsland.SetSize(playerIslandTiles, playerIslandTiles);
		playerIsland.SetBaseHeight(2f);
		playerIsland.SetMix(baseMix);
		playerIsland.SetLocation(0.05f, 0.625f);
		playerIsland.SetElevationType(ElevationType.ElevationHills);
		playerIsland.SetElevationNoiseParams(0.01f, 7, 0.5f, 12.0f, 1.0f);
		playerIsland.SetCoherence(0.65f);
		// Influence points run along x ≈ 0 from z 0.425 to 0.85 and stretch the island up the west
		// edge; the enemy island uses the same points with x and z swapped.
		playerIsland.AddInfluencePoint(0.000f, 0.425f);
		playerIsland.AddInfluencePoint(0.025f, 0.450f);
		playerIsland.AddInfluencePoint(0.060f, 0.65f);
		playerIsland.AddInfluencePoint(0.000f, 0.850f);
		playerIsland.SetSmoothDistance(10);
		playerIsland.AddToClass(mClassIsland);
		playerIsland.SetHeightBlend(3);
		playerIsland.Build();
		// Index 0 of navalPlayerIslands, read by placeNavalScenarioTreesOnIslands(1, …).
		navalPlayerIslands.Add(playerIsland);

		playerIsland = new Area("Island Player enemy");
		playerIsland.SetSize(playerIslandTiles, playerIslandTiles);
		playerIsland.SetBaseHeight(2f);
		playerIsland.SetMix(baseMix);
		playerIsland.SetLocation(0.625f, 0.05f);
		playerIsland.SetElevationType(ElevationType.ElevationHills);
		playerIsland.SetElevationNoiseParams(0.01f, 7, 0.5f, 12.0f, 1.0f);
		playerIsland.SetCoherence(0.65f);
		playerIsland.AddInfluencePoint(0.425f, 0.000f);
		playerIsland.AddInfluencePoint(0.450f, 0.025f);
		playerIsland.AddInfluencePoint(0.650f, 0.060f);
		playerIsland.AddInfluencePoint(0.850f, 0.000f);
		playerIsland.SetSmoothDistance(10);
		playerIsland.AddToClass(mClassIsland);
		playerIsland.SetHeightBlend(3);
		playerIsland.Build();
		// Index 1, read by placeNavalScenarioTreesOnIslands(2, …).
		navalPlayerIslands.Add(playerIsland);

		Grouping TCPair;
		// Players 1 and 2 both get the Shared_Player1_Age2_Barracks grouping and player 3 gets its
		// own template. Each one faces its owner, may extend off-map and keeps unit orientations
		// unrotated.
		TCPair = new Grouping("Player 1 Grouping", "Shared_Player1_Age2_Barracks");
		TCPair.SetGroupingPlaceOffMapOK(true);
		TCPair.AddToClass(playerGroupingClass);
		TCPair.SetRotationType(GroupingRotationType.GroupingRotationFacingPlayer);
		TCPair.SetRotateUnitOrientations(false);
		TCPair.PlaceAtLoc(1, PlayerLocXFraction(1), PlayerLocZFraction(1));

		TCPair = new Grouping("Player 2 Grouping", "Shared_Player1_Age2_Barracks");
		TCPair.SetGroupingPlaceOffMapOK(true);
		TCPair.AddToClass(playerGroupingClass);
		TCPair.SetRotationType(GroupingRotationType.GroupingRotationFacingPlayer);
		TCPair.SetRotateUnitOrientations(false);
		TCPair.PlaceAtLoc(2, PlayerLocXFraction(2), PlayerLocZFraction(2));

		if (isThreePlayerMap)
		{
			TCPair = new Grouping("Player 3 Grouping", "Shared_Player3_Age2_Barracks");
			TCPair.SetGroupingPlaceOffMapOK(true);
			TCPair.AddToClass(playerGroupingClass);
			TCPair.SetRotationType(GroupingRotationType.GroupingRotationFacingPlayer);
			TCPair.SetRotateUnitOrientations(false);
			TCPair.PlaceAtLoc(3, PlayerLocXFraction(3), PlayerLocZFraction(3));
		}


        // ****************************************************************
		// ******************* ISLAND TOWERS & DOCKS **********************
		// ****************************************************************

        Constraint mDocksNearWater = new TerrainMaxDistanceConstraint("docks", "Land", true, 4.0f );
		// Docks must lie within 4 of Land terrain and towers within 4 of Water. Docks keep 30 from
		// other docks of the same type and towers keep 10.
		Constraint mTowerNearWater = new TerrainMaxDistanceConstraint("towers near water", "Water", true, 4.0f );
		Constraint mDocksAvoidDocks = new TypeDistanceConstraint("docks avoid docks", UtilsCH_GetCivFactory_NAV01(2), 30.0f);
		Constraint mTowerAvoidTower = new TypeDistanceConstraint("twers avoid twers", UtilsCH_GetGuardtower(2), 10.0f);

		// Four dock attempts for player 2 along z 0.1 from x 0.3 to 0.6, each searching 30–100 out
		// from its point.
		ObjectDef playerDocks = new ObjectDef("DOCKS");
		playerDocks.AddItem(UtilsCH_GetCivFactory_NAV01(2), 1);
		playerDocks.SetMinDistance(30.0f);
		playerDocks.SetMaxDistance(100.0f);
		playerDocks.SetForceFullRotation(true);
		playerDocks.AddConstraint(mDocksNearWater);
		playerDocks.AddConstraint(mDocksAvoidDocks);
		playerDocks.PlaceAtLoc(2, 0.3f, 0.1f);
		playerDocks.PlaceAtLoc(2, 0.4f, 0.1f);
		playerDocks.PlaceAtLoc(2, 0.5f, 0.1f);
		playerDocks.PlaceAtLoc(2, 0.6f, 0.1f);

		ObjectDef playerTower = new ObjectDef( "TOWERS" );
		playerTower.AddItem( UtilsCH_GetGuardtower(2), 1, 2.0f);
		playerTower.SetMinDistance(10.0f);
		playerTower.SetMaxDistance(15f);
		playerTower.PlaceAtLoc(2, 0.325f, 0.05f);
		playerTower.PlaceAtLoc(2, 0.45f, 0.075f);
		playerTower.PlaceAtLoc(2, 0.7f, 0.1f);
		playerTower.PlaceAtLoc(2, 0.8f, 0.1f);
		playerTower.PlaceAtLoc(2, 0.9f, 0.1f);
		playerTower.PlaceAtLoc(2, 0.95f, 0.075f);
		playerTower.AddConstraint( mTowerNearWater);
		playerTower.AddConstraint( mTowerAvoidTower);
		// Adds towers around each dock that actually got placed, turning the dock's metre position
		// back into fractions. Failed docks add no towers, so anywhere from zero to four dock
		// sites get towers.
		for ( int i = 0; i < playerDocks.GetNumberUnitsPlaced(); i++ )
		{
			GetUnitPosition( playerDocks.GetUnitPlaced( i ), out float dockX, out float dockZ );
			playerTower.PlaceAtLoc( 2, XMetersToFraction(dockX), ZMetersToFraction(dockZ),2 );
		}

		// Four fixed patrol marker objects for player 2 line the water between the enemy coast and
		// the map centre.
		ObjectDef navalPointFirst = new ObjectDef("Naval Patrol 1");
		navalPointFirst.AddItem("AINavalPoint1", 1, 0.0f);
		navalPointFirst.PlaceAtLoc(2, 0.288f, 0.155f);

		ObjectDef navalPointSecond = new ObjectDef("Naval Patrol 2");
		navalPointSecond.AddItem("AINavalPoint2", 1, 0.0f);
		navalPointSecond.PlaceAtLoc(2, 0.402f, 0.231f);

		ObjectDef navalPointThird = new ObjectDef("Naval Patrol 3");
		navalPointThird.AddItem("AINavalPoint3", 1, 0.0f);
		navalPointThird.PlaceAtLoc(2, 0.542f, 0.243f);

		ObjectDef navalPointFourth = new ObjectDef("Naval Patrol 4");
		navalPointFourth.AddItem("AINavalPoint4", 1, 0.0f);
		navalPointFourth.PlaceAtLoc(2, 0.757f, 0.25f);

		if (isThreePlayerMap)
		{
			// In three-player games players 1 and 3 each get 600 of food, wood and gold, and no
			// stone.
			SetPlayerResource(1, "Food", 600);
			SetPlayerResource(1, "Wood", 600);
			SetPlayerResource(1, "Gold", 600);
			SetPlayerResource(1, "Stone", 0);
			SetPlayerResource(3, "Food", 600);
			SetPlayerResource(3, "Wood", 600);
			SetPlayerResource(3, "Gold", 600);
			SetPlayerResource(3, "Stone", 0);
		}
		else
		{
			// Alone, player 1 gets twice that: 1200 of food, wood and gold. Player 2's stockpile
			// is not set here.
			SetPlayerResource(1, "Food", 1200);
			SetPlayerResource(1, "Wood", 1200);
			SetPlayerResource(1, "Gold", 1200);
			SetPlayerResource(1, "Stone", 0);
		}



		// ****************************************************************
		// ***************** FOREST ISLAND RESOURCES **********************
		// ****************************************************************
		SetStatusText("", 0.5f);


		// Passes 0 as mines, so the cluster call inside receives mines - 1 = -1; player 2's call
		// below passes 2, which gives 1.
		placeNavalScenarioTreesOnIslands(1, 0);
		placeNavalScenarioTreesOnIslands(2, 2);

		
		// ****************************************************************
		// ***************** NAVAL CENTER ISLANDS *************************
		// ****************************************************************

		SetStatusText("", 0.6f);
		// Collects every accepted island centre as a fraction: big islands first, then sandbars,
		// then small islands. It is used both for spacing checks and as the coordinate list sent
		// to the AI.
		List<Vector<float>> centerIslandPos = new List<Vector<float>>();
		Vector<float> player1Pos = new Vector<float>() {
			X = PlayerLocXFraction(1),
			Z = PlayerLocZFraction(1)
		};
		Vector<float> player2Pos = new Vector<float>() {
			X = PlayerLocXFraction(2),
			Z = PlayerLocZFraction(2)
		};

		// Candidates must be more than 0.3 of the map from both player 1 and player 2 starts.
		float minDistPlayerStart = 0.3f;
		// Centres start at least 0.25 apart; this is lowered to 0.165 for sandbars and small
		// islands.
		float minIslandDistance = 250 / 1000f;

		// Keeps island forests and resources cCliffVsCliffDist away from cStorehouseClass objects.
		Constraint centerIslandConstraint = new ClassDistanceConstraint("avoid island centers", cStorehouseClass, cCliffVsCliffDist);

		// Stone keeps 6 from MineGold. It is added only around each big island's stone call, so
		// gold placement and later islands are unaffected.
		Constraint goldStoneIsland = new TypeDistanceConstraint("gold v stone island", "MineGold", 6.0f);
		List<Constraint> navalCentralIslandConstraints = new List<Constraint> {
			mAvoidWater,
			mAvoidForest,
			centerIslandConstraint,
		};
		List<Constraint> navalCentralIslandConstraintsExceptWater = new List<Constraint> {
			centerIslandConstraint,
			mAvoidForest,
		};


		// Retry budget for the rejection loops. It is not reset after a success here or in the
		// sandbar loop, so each of those loops shares 1000 retries across all its islands.
		int iterations = 0;
		//Big Center Islands
		for (int i=0; i<3; i++) {
			// Random centre in [0.475, 0.9125] on each axis. For example, (0.5, 0.5) is 0.428 from
			// player 1 and 0.428 from player 2, so it passes the 0.3 check.
			Vector<float> centerIslandPosition = new Vector<float>() {
				X = RandomMap.RandFloat (475 / 1000f, 9125/10000f),
				Z = RandomMap.RandFloat (475 / 1000f, 9125/10000f)
			};
			// Accepts a candidate only if it clears both starts and is more than minIslandDistance
			// from every centre already accepted.
			if( (VectorDistance(centerIslandPosition, player1Pos) > minDistPlayerStart) 
			   && (VectorDistance(centerIslandPosition, player2Pos) > minDistPlayerStart) 
			   && (centerIslandPos.TrueForAll( v => ( VectorDistance( centerIslandPosition, v) > minIslandDistance))) ){
				Area island = createNavalScenarioIsland(null, "Island" + i, centerIslandPosition.X, centerIslandPosition.Z, 
				                                       AreaTilesToFraction(950), AreaTilesToFraction(1100));
				
				Area forest = island.CreateChildArea("Island" + i + "forest");
				forest.SetWarnFailure(false);
				forest.SetSize(AreaTilesToFraction(80), AreaTilesToFraction(100));
				forest.SetForestType(forestType);
				forest.SetForestDensity(0.25f);
				forest.SetForestClumpiness(1f);
				forest.SetForestUnderbrush(0f);
				forest.SetBlobParams(0, 0, 0, 0);
				forest.SetCoherence(0.5f);
				forest.SetSmoothDistance(5);
				forest.AddToClass(mClassForest);
				forest.AddConstraint(centerIslandConstraint);
				forest.AddConstraint(mForestAvoidWater);
				forest.Build();
				createSkirmishHuntables(navalCentralIslandConstraintsExceptWater, "Island huntable" + i,
				                       1, 5, 8, AreaTilesToFraction(2800), centerIslandPosition.X, centerIslandPosition.Z);
				
				createGoldMine(navalCentralIslandConstraints, "Island gold" + i, 1, AreaTilesToFraction(800), 
				               AreaTilesToFraction(2400), centerIslandPosition.X, centerIslandPosition.Z, mapMineSizes.eMaxMine );
				
				// Temporarily adds the gold-versus-stone spacing for this stone mine, then removes
				// it so the list is back to three constraints for the next island.
				navalCentralIslandConstraints.Add(goldStoneIsland);
				createStoneMine(navalCentralIslandConstraints, "Island stone" + i, 1, AreaTilesToFraction(800), 
				                AreaTilesToFraction(2400), centerIslandPosition.X, centerIslandPosition.Z, mapMineSizes.eMaxMine );
				navalCentralIslandConstraints.Remove(goldStoneIsland);
				
				centerIslandPos.Add(centerIslandPosition);
			} else if (iterations < 1000){ //Repeat iteration if location of the island was to close to player starts or other islands
				// Retries the same index with a new random point. Once 1000 retries are used up, a
				// failing candidate just advances i, so that island is skipped and centerIslandPos
				// ends up shorter.
				i--;
				iterations++;
			}
		}

		//Small Center Islands variation
		minIslandDistance = 165 / 1000f;
		// For sandbars and small islands the resource list swaps to a 10-distance storehouse
		// constraint and drops mAvoidWater, leaving mAvoidForest and the new constraint.
		navalCentralIslandConstraints.Remove(centerIslandConstraint);
		navalCentralIslandConstraints.Add(new ClassDistanceConstraint("avoid island centers small", cStorehouseClass, 10));
		navalCentralIslandConstraints.Remove(mAvoidWater);

		iterations = 0;
		
		//Small Sandbars
		for (int i=0; i<2; i++) {
			// Sandbars fall in [0.1, 0.4], the corner between the two starts. For example, (0.4,
			// 0.4) is 0.358 from player 1 and 0.358 from player 2.
			Vector<float> sandbarPosition = new Vector<float>() {
				X = RandomMap.RandFloat (100 / 1000f, 400/1000f),
				Z = RandomMap.RandFloat (100 / 1000f, 400/1000f)
			};
			if( (VectorDistance(sandbarPosition, player1Pos) > minDistPlayerStart) 
			   && (VectorDistance(sandbarPosition, player2Pos) > minDistPlayerStart) 
			   && (centerIslandPos.TrueForAll( v => ( VectorDistance( sandbarPosition, v) > minIslandDistance))) ) {
		    	createNavalScenarioIsland(null, "small sandbar" + i, sandbarPosition.X, sandbarPosition.Z, AreaTilesToFraction(650), AreaTilesToFraction(750), true);
				centerIslandPos.Add(sandbarPosition);
				
				// Each sandbar gets one gold mine, one stone mine or one berry group, chosen at
				// random and placed 1200–1500 tiles-as-fraction around its centre.
				switch(RandomMap.RandInt(0, 2)){
				case 0 :
					createGoldMine(navalCentralIslandConstraints, "small sandbar gold" + i, 1, AreaTilesToFraction(1200), 
					               AreaTilesToFraction(1500), sandbarPosition.X, sandbarPosition.Z, mapMineSizes.eMaxMine );
					break;
				case 1 :
					createStoneMine(navalCentralIslandConstraints, "small sandbar stone" + i, 1, AreaTilesToFraction(1200), 
					                AreaTilesToFraction(1500), sandbarPosition.X, sandbarPosition.Z, mapMineSizes.eMaxMine );
					break;
				case 2 :
					createBerryTrees(navalCentralIslandConstraints, "small sandbar berries" + i, 1, 6,
					                 AreaTilesToFraction(1200), AreaTilesToFraction(1500), sandbarPosition.X, sandbarPosition.Z);
					break;
				}
			} else if (iterations < 1000){
				i--;
				iterations++;
			}
		}

		//Small Islands
		iterations = 0;
		// Six small islands of 550–650 tiles anywhere in [0.25, 0.9]. iterations resets after each
		// success, so every island gets its own 1000 retries.
		for (int i=0; i<6; i++) {
			Vector<float> currentIslandPosition = new Vector<float>() {
				X = RandomMap.RandFloat (250 / 1000f, 9000/10000f),
				Z = RandomMap.RandFloat (250 / 1000f, 9000/10000f)
			};
			if( (VectorDistance(currentIslandPosition, player1Pos) > minDistPlayerStart) 
			   && (VectorDistance(currentIslandPosition, player2Pos) > minDistPlayerStart) 
			   && (centerIslandPos.TrueForAll( v => ( VectorDistance( currentIslandPosition, v) > minIslandDistance))) ){
				Area island = createNavalScenarioIsland(null, "small Island" + i, currentIslandPosition.X, currentIslandPosition.Z, AreaTilesToFraction(550), AreaTilesToFraction(650));
				centerIslandPos.Add(currentIslandPosition);
				switch(RandomMap.RandInt(0, 3)){
				case 0 :
					createGoldMine(navalCentralIslandConstraints, "small Island gold" + i, 1, AreaTilesToFraction(1200), 
					               AreaTilesToFraction(1500), currentIslandPosition.X, currentIslandPosition.Z, mapMineSizes.eMaxMine );
					break;
				case 1 :
					createStoneMine(navalCentralIslandConstraints, "small Island stone" + i, 1, AreaTilesToFraction(1200), 
					                AreaTilesToFraction(1500), currentIslandPosition.X, currentIslandPosition.Z, mapMineSizes.eMaxMine );
					break;
				case 2 :
					// The forest option grows a 60–70 tile child area inside the small island
					// itself.
					Area forest = island.CreateChildArea("small Island" + i + "forest");
					forest.SetWarnFailure(false);
					forest.SetSize(AreaTilesToFraction(60), AreaTilesToFraction(70));
					forest.SetForestType(forestType);
					forest.SetForestDensity(0.25f);
					forest.SetForestClumpiness(1f);
					forest.SetForestUnderbrush(0f);
					forest.SetBlobParams(0, 0, 0, 0);
					forest.SetCoherence(0.5f);
					forest.SetSmoothDistance(5);
					forest.AddToClass(mClassForest);
					forest.AddConstraint(mForestAvoidWater);
					// The forest also takes every constraint currently in
					// navalCentralIslandConstraints, on top of mForestAvoidWater.
					navalCentralIslandConstraints.ForEach(c => forest.AddConstraint(c));
					forest.Build();
					break;
				case 3 :
					createBerryTrees(navalCentralIslandConstraints, "small Island berries" + i, 1, 6,
					                 AreaTilesToFraction(1200), AreaTilesToFraction(1500), currentIslandPosition.X, currentIslandPosition.Z);
					break;
				}
				iterations = 0;
			} else if (iterations < 1000){
				i--;
				iterations++;
			}
		}



		// ****************************************************************
		// ***************** CENTER ISLAND & ALL OTHER RESOURCES **********
		// ****************************************************************

		createHuntables(deerConstraints, mapResourcesTable[settingMapResources, 2] * cNumberPlayers, suggestedHuntableNum,  suggestedHuntableNum + 2);

		SetStatusText("", 0.8f);
		
		// Argument layout matches the island calls: 2 sits where those pass 1, mines fall 0–0.20
		// from (0, 0.5) on the human west edge, and the later calls centre on (0, 0.75) for coop
		// and (0.5, 0) for the AI side.
		createStoneMine(stoneConstraints, "stone humans", 2, 0, 0.20f, 0, 0.50f, mapMineSizes.eMaxMine);
		if (isThreePlayerMap)
		{
			createStoneMine(stoneConstraints, "stone coop", 2, 0, 0.20f, 0, 0.75f, mapMineSizes.eMaxMine);
		}
		createStoneMine(stoneConstraints, "stone ai", 2, 0, 0.20f, 0.50f, 0, mapMineSizes.eMaxMine);
		
		// The fish total is the table value × non-Gaia players, split over quadrants. The callback
		// centres each share at 0.5 + dir × 0.25, so an xDir of 1 and a zDir of -1 give (0.75,
		// 0.25).
		PlaceResourceInQuadrants(mapResourcesTable[settingMapResources, 9] * cNumberNonGaiaPlayers,
		                        	(xDir, zDir, index, count) => createShoreFish(shoreFishConstraints, "shore fish " + index, 
		                        	                                   count, 0f, .25f, .5f + xDir * .25f, .5f + zDir * .25f));
		PlaceResourceInQuadrants(mapResourcesTable[settingMapResources, 10] * cNumberNonGaiaPlayers,
		                        	(xDir, zDir, index, count) => createWaterFish(waterFishConstraints, "water fish " + index, 
		                        	                                   count, 0f, .25f, .5f + xDir * .25f, .5f + zDir * .25f));


		// ** Naval Specific Stuff **


		ObjectDef ship1 = new ObjectDef("ship");
		// Player 2's fleet at (0.575, 0.225): four utility boats plus two each of two NAV01-built
		// unit types.
		ship1.AddItem(UtilsCH_GetUtilityBoat(2), 4, 8);
		ship1.AddItem(UtilsCH_GetCivUnitBuiltBy_NAV01(2, 2, 2), 2, cFishVsFishDist);
		ship1.AddItem(UtilsCH_GetCivUnitBuiltBy_NAV01(2, 3, 3), 2, cFishVsFishDist);
		ship1.PlaceAtLoc(2, 0.575f, 0.225f);


		// Player 2's starting force at its start location: two infantry types, ten villagers and
		// four houses spaced 30 apart.
		ObjectDef playerStarting = new ObjectDef("starting infantry");
		playerStarting.AddItem(UtilsCH_GetCivUnitBuiltBy_INF01(2, 1, 1), 5, cCliffVsCliffDist);
		playerStarting.AddItem(UtilsCH_GetCivUnitBuiltBy_INF01(2, 2, 2), 5, cCliffVsCliffDist);
		playerStarting.AddItem(UtilsCH_GetVillager(2), 10, cCliffVsCliffDist);
		playerStarting.AddItem(UtilsCH_GetHouse(2), 4, 30);
		playerStarting.PlaceAtLoc(2, PlayerLocXFraction(2), PlayerLocZFraction(2), 1);


		//AI Function Initialization
		CreateTrigger("AI func");
        // Runs only for i = 2, so only player 2's AI receives these calls.
        for ( int i = 2; i <= 2; i++ )
		{
			// initializeArrays gets the island count first, and then each centre's X and Z follow
			// in centerIslandPos order, truncated to whole metres.
			TriggerEffect_AIFunc( i, "initializeArrays", centerIslandPos.Count);

			for(int j = 0; j<centerIslandPos.Count; j++){
				TriggerEffect_AIFunc(i, "addXCoord", (int) XFractionToMeters(centerIslandPos[j].X));
				TriggerEffect_AIFunc(i, "addZCoord", (int) ZFractionToMeters(centerIslandPos[j].Z));
			}
			
			// Also sends the index list GenerateRandomAttackIndexList builds for the island count.
			List<int> randomAttackIndices = GenerateRandomAttackIndexList(centerIslandPos.Count);
			
			for(int j = 0; j<randomAttackIndices.Count; j++){
				TriggerEffect_AIFunc(i, "addRandomIndex", randomAttackIndices[j]);
			}
			
			TriggerEffect_AIFunc(i, "setPlayerToAttack", 4);
			// 3 is where the sandbar entries begin when all three big islands were placed.
			TriggerEffect_AIFunc(i, "setSmallIslandStartIndex", 3);
			TriggerEffect_AIFunc(i, "setMaxVillageDistance", 250);
			TriggerEffect_AIFunc(i, "setAttackCheckInterval", 120);
			TriggerEffect_AIFunc(i, "setMinDefenseSize", 80);
			TriggerEffect_AIFunc(i, "setMaxDefenseSize", 150);
			TriggerEffect_AIFunc(i, "setDefenseSizeRate", 10);
			TriggerEffect_AIFunc(i, "beginIslandAttacks", -1);
		}

		

		
		// ** Conquest Triggers **

		//Gives spyglassrevealer high LOS for center islands to find island units.
		CreateTrigger("spyglass");
		// Player 2's SpyglassRevealer gets LOS 30, and one is created at every accepted island
		// centre.
		TriggerEffect_ModifyProtounit(2, "SpyglassRevealer", ModifyProtoUnitFields.LOS, 30.0f);
		
		for(int j = 0; j<centerIslandPos.Count; j++){
		  //Convert island coords to trigger string
		  string coordsIsland = GetTriggerLocationString(XFractionToMeters(centerIslandPos[j].X), ZFractionToMeters(centerIslandPos[j].Z));
		  TriggerEffect_UnitCreate(2, "SpyglassRevealer", coordsIsland);
		}

		//Age Up
		CreateTrigger("age up");
		// Runs immediately and puts players 1, 2 and, if present, 3 into age 1.
		SetTriggerRunImmediately(true);

		TriggerEffect_PlayerSetAge(1, 1);
		TriggerEffect_PlayerSetAge(2, 1);
		if(isThreePlayerMap)
			TriggerEffect_PlayerSetAge(3, 1);

		// Player 2 gets the population adjustments from PopFixer.
		PopFixer(2);
		// Tech 996 is made active for player 2.
		TriggerEffect_SetTechStatus(2, 996, m_TechStatusActive);

		
		// Task Force for trigger reasons
		ObjectDef invisUnit = new ObjectDef("dummy unit");
		// A Gaia AIStart unit at player 2's start; its unit ID anchors the area condition below.
		invisUnit.AddItem("AIStart", 1);
		invisUnit.PlaceAtLoc(0, PlayerLocXFraction(2), PlayerLocZFraction(2));
		int invisUnitID = invisUnit.GetUnitPlaced(0);



		// ****************************************************************
		// *********************** AGGRESSION *****************************
		// ****************************************************************

		// Init Vars
		CreateTrigger("Initial Quest Vars");
		// BonusUnits begins at 1 when the game starts.
		SetTriggerRunImmediately(true);

		TriggerEffect_QuestVarSet("BonusUnits", 1);


		// Aggressive Human
		CreateTrigger("Aggressive Human");
		// OR mode with the "Always" condition removed, so the trigger fires when either condition
		// holds: player 5 owns at least 3 Qst_Obelisk, or at least one lies within 350 of the
		// dummy unit. It then sets BonusUnits to 0.
		SetTriggerOr(true);
		RemoveTriggerCondition("Always");
		TriggerCondition_PlayerUnitCount(5, "Qst_Obelisk", ">=", 3);
		TriggerCondition_UnitsInArea(invisUnitID, 5, "Qst_Obelisk", 350.0f, ">=", 1);
		TriggerEffect_QuestVarSet("BonusUnits", 0); //Spawn finished

		//Camp Attacks
		UtilsCA_MakeCampAtLoc(2, "", UtilsCH_GetCivUnitBuiltBy_INF01(2, 2, 2), 5.0f, 10.0f, "", mClassSpawner, .575f, 0.02f, "BonusUnits", 30);
		// All three camps sit at x 0.573–0.577, z 0.02, inside the "back base" spot that player
		// 2's forests are kept away from, and are bound to the BonusUnits quest variable.
		UtilsCA_MakeCampAtLoc(2, "", UtilsCH_GetCivUnitBuiltBy_ARC01(2, 2, 2), 5.0f, 10.0f, "", mClassSpawner, .573f, 0.02f, "BonusUnits", 30);
		UtilsCA_MakeCampAtLoc(2, "", UtilsCH_GetCivUnitBuiltBy_CAV01(2, 3, 3), 5.0f, 15.0f, "", mClassSpawner, .577f, 0.02f, "BonusUnits", 15);




		Info("Finished generating B02 BigIsland Map");
	}


	/// <summary>
	/// Builds a trigger named per player that adds 60 population capacity to that player's town
	/// center and lowers the population count of every type UtilsCH_GetHighPopCostUnits returns by
	/// 50.
	/// </summary>
	void PopFixer(int PlayerID)
	{
		SwitchToTrigger(CreateTrigger("UNIT_POP_FIXER_P" + PlayerID));
		TriggerEffect_ModifyProtounit(PlayerID, UtilsCH_GetTownCenter(PlayerID), ModifyProtoUnitFields.PopCapAddition, 60.0f);
		foreach (string unitType in UtilsCH_GetHighPopCostUnits(PlayerID))
		{
			TriggerEffect_ModifyProtounit(PlayerID, unitType, ModifyProtoUnitFields.PopulationCount, -50.0f);
		}
	}


	/// <summary>
	/// Grows five 175–225 tile forests inside the player's island, then a mine cluster at the
	/// player's start. playerID is 1-based into navalPlayerIslands, so it is only valid after both
	/// player islands are built.
	/// </summary>
	void placeNavalScenarioTreesOnIslands(int playerID, int mines){
		
		// Only player 2 builds this tiny area at (0.575, 0.02) where the camps spawn; forests then
		// keep 2 away from it.
		AreaDistanceConstraint mAboveCampSpawn = null;
		if(playerID == 2){
			Area campSpawnLocation = new Area("back base");
			campSpawnLocation.SetLocation(0.575f, 0.02f);
			campSpawnLocation.SetSize(0.005f, 0.005f);
			campSpawnLocation.SetCoherence(1);
			campSpawnLocation.SetBlobParams(0, 0, 0, 0);
			campSpawnLocation.Build();
			mAboveCampSpawn = new AreaDistanceConstraint("Avoid camp spawn loc", campSpawnLocation, 2);
		}

		for (int x = 0; x < 5; x++)
		{
			// Each forest is a child of the player's island; with SetWarnFailure(false), a forest
			// that doesn't fit is dropped without a warning.
			Area forest = navalPlayerIslands[playerID - 1].CreateChildArea("Island Player Forest" + playerID + x);
			forest.SetWarnFailure(false);
			forest.SetSize(AreaTilesToFraction(175), AreaTilesToFraction(225));
			forest.SetForestType(forestType);
			forest.SetForestDensity(0.25f);
			forest.SetForestClumpiness(.5f);
			forest.SetForestUnderbrush(0.0f);
			forest.SetMinBlobs(0);
			forest.SetMaxBlobs(0);
			forest.SetMinBlobDistance(4.0f);
			forest.SetMaxBlobDistance(6.0f);
			forest.SetCoherence(0.5f);
			forest.SetSmoothDistance(5);
			forest.AddToClass(mClassForest);
			forest.AddConstraint(mMediumPlayerConstraint);
			forest.AddConstraint(mForestAvoidWater);
			forest.AddConstraint(mForestVsForest);
			if(mAboveCampSpawn != null)
				forest.AddConstraint(mAboveCampSpawn);
			forest.Build();
		}

		// The cluster spans 2500–3000 tiles-as-fraction around the player's start and takes mines
		// - 1 as its count argument.
		createMineCluster(null, "Island Player Cluster" + playerID, 1, AreaTilesToFraction(2500), 
		                  AreaTilesToFraction(3000), PlayerLocXFraction(playerID), PlayerLocZFraction(playerID), mines - 1, mapMineSizes.eMaxMine );
	}


    /// <summary>
    /// Builds an island with the same height, mix, noise and blend settings as the scenario's
    /// player islands, adds it to mClassIsland and appends it to navalPlayerIslands.
    /// </summary>
    void createNavalPlayerIslands(string islandName, float minFraction, float maxFraction, float coherence, float xLocFraction, float zLocFraction)
    {
        Area island = new Area(islandName);
        island.SetSize(minFraction, maxFraction);
        island.SetBaseHeight(2);
        island.SetMix(baseMix);
        // A negative coordinate skips SetLocation and leaves the position to the area builder.
        if (xLocFraction >= 0 && zLocFraction >= 0)
        {
            island.SetLocation(xLocFraction, zLocFraction);
        }
        island.SetElevationType(ElevationType.ElevationHills);
        island.SetElevationNoiseParams(0.01f, 7, 0.5f, 12.0f, 1.0f);
        island.SetCoherence(coherence);
        island.SetSmoothDistance(10);
        island.AddToClass(mClassIsland);
        island.SetHeightBlend(3);

        island.Build();
        // Appending shifts index-based lookups: the list position equals call order, which
        // placeNavalScenarioTreesOnIslands relies on.
        navalPlayerIslands.Add(island);
    }
}
