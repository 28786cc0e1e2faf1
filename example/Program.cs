// Plays the host's part: sets up the game, runs the map script's start and prints what it made.
// Usage: dotnet run --project example -- [map size 0-3] [seed] [coop]
using System;
using AOMary;

int mapSize = args.Length > 0 ? int.Parse(args[0]) : 1;
int seed = args.Length > 1 ? int.Parse(args[1]) : 1;
bool coop = args.Length > 2 && args[2] == "coop";

RandomMap.SetSeed(seed);
var map = new RMScript { cMapSizeSetting = mapSize, cStartingResources = 0 };
map.Players.Add(new Player { Human = true, Team = 1, Civ = 0 });  // 1: the human
map.Players.Add(new Player { Human = false, Team = 2, Civ = 2 }); // 2: the enemy AI
map.Players.Add(new Player { Human = coop, Team = 1, Civ = 3 });  // 3: the second human in the co-op layout
map.Players.Add(new Player { Human = false, Team = 3, Civ = 0 }); // 4: the neutral island villages
map.Players.Add(new Player { Human = false, Team = 1, Civ = 5 }); // 5: the humans' ally
map.GenerateMap();
map.PrintRecord(Console.Out);
