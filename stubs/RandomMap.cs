// Stand-in for the game engine that hosts the random map script (not the engine itself).
// It holds the game's setup that the host gives it and records what the script asks it to make:
// areas, units, groupings, armies, triggers with their conditions and effects, player resources
// and Info messages. It builds no terrain, solves no constraint and runs no trigger.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace AOMary
{
    public class Player
    {
        public bool Human;
        public int Team, Civ;
        public float XFraction, ZFraction;
    }

    public class Unit
    {
        public int ID, Owner;
        public string Proto;
        public float X, Z;
        public ObjectDef Def;
    }

    public class Army
    {
        public int ID, Owner;
        public string Name;
        public List<int> Units = new List<int>();
    }

    public class Trigger
    {
        public string Name;
        public bool RunImmediately, Or, Active = true;
        public int Priority;
        public List<string> Conditions = new List<string> { "Always" };
        public List<string> Effects = new List<string>();
    }

    public enum ModifyProtoUnitFields { LOS, PopCapAddition, PopulationCount }

    public abstract class RandomMap
    {
        /// <summary>The map that the host is running; areas and object definitions report to it.</summary>
        public static RandomMap Current;
        static Random sRandom = new Random(0);

        // The game's setup, given by the host: gaia is player 0.
        public List<Player> Players = new List<Player> { new Player() };
        public int cMapSizeSetting, cStartingResources;

        // What the script made.
        public int MapSize;
        public List<Area> Areas = new List<Area>();
        public List<Unit> Units = new List<Unit>();
        public List<Grouping> Groupings = new List<Grouping>();
        public List<Army> Armies = new List<Army>();
        public List<Trigger> Triggers = new List<Trigger>();
        public Dictionary<string, int> Resources = new Dictionary<string, int>();
        public List<string> Messages = new List<string>();
        int mCurrentTrigger;

        protected RandomMap() { Current = this; }

        /// <summary>The host calls this to make the map.</summary>
        public abstract void GenerateMap();

        public static void SetSeed(int seed) { sRandom = new Random(seed); }
        public static float RandFloat(float min, float max) { return min + (float)sRandom.NextDouble() * (max - min); }
        public static int RandInt(int min, int max) { return sRandom.Next(min, max + 1); }

        public int cNumberPlayers { get { return Players.Count; } }
        public int cNumberNonGaiaPlayers { get { return Players.Count - 1; } }
        public bool IsPlayerHuman(int player) { return player < Players.Count && Players[player].Human; }
        public int GetPlayerTeam(int player) { return Players[player].Team; }
        public int GetPlayerCiv(int player) { return Players[player].Civ; }

        public void SetMapSize(int meters) { MapSize = meters; }
        public void SetStatusText(string text, float progress) { }
        public void Info(string message) { Messages.Add(message); }
        public void SetPlayerResource(int player, string resource, int amount) { Resources[player + " " + resource] = amount; }

        public void PlacePlayer(int player, float xFraction, float zFraction)
        {
            Players[player].XFraction = xFraction;
            Players[player].ZFraction = zFraction;
        }
        public float PlayerLocXFraction(int player) { return Players[player].XFraction; }
        public float PlayerLocZFraction(int player) { return Players[player].ZFraction; }

        public float AreaTilesToFraction(float tiles) { return tiles / ((float)MapSize * MapSize); }
        public float XMetersToFraction(float meters) { return meters / MapSize; }
        public float ZMetersToFraction(float meters) { return meters / MapSize; }
        public float XFractionToMeters(float fraction) { return fraction * MapSize; }
        public float ZFractionToMeters(float fraction) { return fraction * MapSize; }

        public void GetUnitPosition(int unitID, out float x, out float z)
        {
            x = Units[unitID].X;
            z = Units[unitID].Z;
        }

        public int CreateArmy(int player, string name)
        {
            Armies.Add(new Army { ID = Armies.Count, Owner = player, Name = name });
            return Armies.Count - 1;
        }

        public void AddUnitsToArmy(int player, int armyID, int objectDefID)
        {
            Armies[armyID].Units.AddRange(Units.Where(u => u.Owner == player && u.Def.mID == objectDefID).Select(u => u.ID));
        }

        // Triggers: each call adds to the current trigger.
        public int CreateTrigger(string name)
        {
            Triggers.Add(new Trigger { Name = name });
            return mCurrentTrigger = Triggers.Count - 1;
        }
        public void SwitchToTrigger(int index) { mCurrentTrigger = index; }
        Trigger CurrentTrigger { get { return Triggers[mCurrentTrigger]; } }
        public void SetTriggerRunImmediately(bool on) { CurrentTrigger.RunImmediately = on; }
        public void SetTriggerOr(bool on) { CurrentTrigger.Or = on; }
        public void SetTriggerPriority(int priority) { CurrentTrigger.Priority = priority; }
        public void SetTriggerActive(bool on) { CurrentTrigger.Active = on; }
        public void RemoveTriggerCondition(string name) { CurrentTrigger.Conditions.Remove(name); }
        public string GetTriggerLocationString(float xMeters, float zMeters) { return string.Format(CultureInfo.InvariantCulture, "{0:0.#},0,{1:0.#}", xMeters, zMeters); }

        static string Call(string name, params object[] args)
        {
            return name + "(" + string.Join(", ", args.Select(a => a is float f ? f.ToString("G4", CultureInfo.InvariantCulture) : Convert.ToString(a, CultureInfo.InvariantCulture))) + ")";
        }
        void Condition(string name, params object[] args) { CurrentTrigger.Conditions.Add(Call(name, args)); }
        void Effect(string name, params object[] args) { CurrentTrigger.Effects.Add(Call(name, args)); }

        public void TriggerCondition_PlayerUnitCount(int player, string type, string op, int count) { Condition("PlayerUnitCount", player, type, op, count); }
        public void TriggerCondition_UnitsInArea(int unitID, int player, string type, float distance, string op, int count) { Condition("UnitsInArea", unitID, player, type, distance, op, count); }
        public void TriggerCondition_QuestVarCheck(string name, string op, int value) { Condition("QuestVarCheck", name, op, value); }
        public void TriggerCondition_Timer(float seconds) { Condition("Timer", seconds); }

        public void TriggerEffect_AIFunc(int player, string function, int value) { Effect("AIFunc", player, function, value); }
        public void TriggerEffect_ArmyActivate(int player, int armyID) { Effect("ArmyActivate", player, armyID); }
        public void TriggerEffect_FireEvent(int triggerIndex) { Effect("FireEvent", triggerIndex); }
        public void TriggerEffect_ModifyProtounit(int player, string proto, ModifyProtoUnitFields field, float delta) { Effect("ModifyProtounit", player, proto, field, delta); }
        public void TriggerEffect_PlayerSetAge(int player, int age) { Effect("PlayerSetAge", player, age); }
        public void TriggerEffect_QuestVarModify(string name, string op, int value) { Effect("QuestVarModify", name, op, value); }
        public void TriggerEffect_QuestVarSet(string name, int value) { Effect("QuestVarSet", name, value); }
        public void TriggerEffect_SetTechStatus(int player, int tech, int status) { Effect("SetTechStatus", player, tech, status); }
        public void TriggerEffect_UnitChangeOwner(int unitID, int player) { Effect("UnitChangeOwner", unitID, player); }
        public void TriggerEffect_UnitCreate(int player, string proto, string location) { Effect("UnitCreate", player, proto, location); }
        public void TriggerEffect_UnitMakeInvulnerable(int unitID, string on) { Effect("UnitMakeInvulnerable", unitID, on); }

        /// <summary>Writes what the script made, in the order it made it.</summary>
        public void PrintRecord(TextWriter w)
        {
            w.WriteLine("map size " + MapSize + " meters");
            for (int p = 1; p < Players.Count; p++)
                w.WriteLine($"player {p} {(Players[p].Human ? "human" : "ai")} team {Players[p].Team} civ {Players[p].Civ} start {Call("", Players[p].XFraction, Players[p].ZFraction)}");
            foreach (Area a in Areas)
                w.WriteLine($"area {a.Name}{(a.Parent == null ? "" : " in " + a.Parent.Name)}{(a.Player > 0 ? " of player " + a.Player : "")}"
                    + $" at {Call("", a.XFraction, a.ZFraction)} size {Call("", a.MinSize, a.MaxSize)} classes [{string.Join(", ", a.Classes)}] constraints [{string.Join(", ", a.Constraints)}]");
            foreach (Unit u in Units)
                w.WriteLine($"unit {u.ID} {u.Proto} of player {u.Owner} at {Call("", u.X, u.Z)} ({u.Def.Name})");
            foreach (Grouping g in Groupings)
                w.WriteLine($"grouping {g.Name} {g.GroupingName} of player {g.Player} at {Call("", g.XFraction, g.ZFraction)}");
            foreach (Army a in Armies)
                w.WriteLine($"army {a.ID} {a.Name} of player {a.Owner}: units {string.Join(", ", a.Units)}");
            for (int t = 0; t < Triggers.Count; t++)
            {
                Trigger tr = Triggers[t];
                w.WriteLine("trigger " + t + " " + tr.Name + (tr.RunImmediately ? " [run immediately]" : "") + (tr.Or ? " [or]" : "")
                    + (tr.Active ? "" : " [inactive]") + (tr.Priority != 0 ? " [priority " + tr.Priority + "]" : ""));
                tr.Conditions.ForEach(c => w.WriteLine("  if " + c));
                tr.Effects.ForEach(e => w.WriteLine("  do " + e));
            }
            foreach (var r in Resources)
                w.WriteLine("resource player " + r.Key + " " + r.Value);
            Messages.ForEach(m => w.WriteLine("info " + m));
        }
    }
}
