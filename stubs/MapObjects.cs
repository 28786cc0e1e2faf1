// Stand-in for the game engine's map objects (not the engine itself): areas, object definitions,
// groupings, classes and constraints. Each reports what it is asked to make to RandomMap.Current;
// shapes, elevations and forests are not built and constraints are kept by name, not solved.
using System;
using System.Collections.Generic;

namespace AOMary
{
    public enum ElevationType { ElevationHills, ELEVATION_TYPE_GENTLE_HILLS }

    public enum GroupingRotationType { GroupingRotationFacingPlayer }

    public class Vector<T>
    {
        public T X, Z;
    }

    public class InfluencePoint
    {
        public float xFraction, zFraction;
        public InfluencePoint(float x, float z) { xFraction = x; zFraction = z; }
    }

    public class Class
    {
        public string Name;
        public Class(string name) { Name = name; }
        public override string ToString() { return Name; }
    }

    /// <summary>A placement rule, kept by its name and distance.</summary>
    public class Constraint
    {
        public string Name;
        public float Distance, BufferDistance;
        protected Constraint(string name, float distance) { Name = name; Distance = distance; }
        public void SetBufferDistance(float distance) { BufferDistance = distance; }
        public override string ToString() { return Name; }
    }

    public class TerrainDistanceConstraint : Constraint
    {
        public TerrainDistanceConstraint(string name, string terrain, bool isType, float distance) : base(name, distance) { }
    }

    public class TerrainMaxDistanceConstraint : Constraint
    {
        public TerrainMaxDistanceConstraint(string name, string terrain, bool isType, float distance) : base(name, distance) { }
    }

    public class ClassDistanceConstraint : Constraint
    {
        public ClassDistanceConstraint(string name, Class avoided, float distance) : base(name, distance) { }
    }

    public class TypeDistanceConstraint : Constraint
    {
        public TypeDistanceConstraint(string name, string type, float distance) : base(name, distance) { }
    }

    public class AreaDistanceConstraint : Constraint
    {
        public AreaDistanceConstraint(string name, Area avoided, float distance) : base(name, distance) { }
    }

    public class Area
    {
        public string Name, Mix, ForestType;
        public Area Parent;
        public int Player;
        public float XFraction = -1, ZFraction = -1, MinSize, MaxSize;
        public List<Class> Classes = new List<Class>();
        public List<Constraint> Constraints = new List<Constraint>();

        public Area(string name) { Name = name; }
        public Area CreateChildArea(string name) { return new Area(name) { Parent = this, XFraction = XFraction, ZFraction = ZFraction }; }

        public void SetSize(float minFraction, float maxFraction) { MinSize = minFraction; MaxSize = maxFraction; }
        public void SetLocation(float xFraction, float zFraction) { XFraction = xFraction; ZFraction = zFraction; }
        public void SetToPlayerLoc(int player) { SetLocation(RandomMap.Current.PlayerLocXFraction(player), RandomMap.Current.PlayerLocZFraction(player)); }
        public void SetAsPlayersArea(int player) { Player = player; }
        public void SetMix(string mix) { Mix = mix; }
        public void SetForestType(string forestType) { ForestType = forestType; }
        public void AddToClass(Class c) { Classes.Add(c); }
        public void AddConstraint(Constraint c) { Constraints.Add(c); }

        /// <summary>Records the area; the stand-in builds no terrain, so every build succeeds.</summary>
        public bool Build()
        {
            RandomMap.Current.Areas.Add(this);
            return true;
        }

        // Shape, height and forest settings that only a terrain builder reads.
        public void AddInfluencePoint(float xFraction, float zFraction) { }
        public void SetBaseHeight(float height) { }
        public void SetBlobParams(float a, float b, float c, float d) { }
        public void SetCoherence(float coherence) { }
        public void SetElevationNoiseParams(float frequency, int octaves, float persistence, float variation, float scale) { }
        public void SetElevationType(ElevationType type) { }
        public void SetForestClumpiness(float clumpiness) { }
        public void SetForestDensity(float density) { }
        public void SetForestUnderbrush(float underbrush) { }
        public void SetHeightBlend(int blend) { }
        public void SetMaxBlobDistance(float distance) { }
        public void SetMaxBlobs(int count) { }
        public void SetMinBlobDistance(float distance) { }
        public void SetMinBlobs(int count) { }
        public void SetQuest(bool quest) { }
        public void SetSmoothDistance(int distance) { }
        public void SetWarnFailure(bool warn) { }
    }

    /// <summary>Units to place: each item is a proto, a count and the distance its units spread over.</summary>
    public class ObjectDef
    {
        static int sNextID;
        public readonly int mID = sNextID++;
        public string Name;
        public float MinDistance, MaxDistance;
        public List<Constraint> Constraints = new List<Constraint>();
        public List<Class> Classes = new List<Class>();
        readonly List<(string proto, int count, float cluster)> mItems = new List<(string, int, float)>();
        readonly List<int> mPlaced = new List<int>();

        public ObjectDef(string name) { Name = name; }
        public void AddItem(string proto, int count, float clusterDistance = 0) { mItems.Add((proto, count, clusterDistance)); }
        public void SetMinDistance(float meters) { MinDistance = meters; }
        public void SetMaxDistance(float meters) { MaxDistance = meters; }
        public void SetForceFullRotation(bool on) { }
        public void AddConstraint(Constraint c) { Constraints.Add(c); }
        public void AddToClass(Class c) { Classes.Add(c); }
        public int GetNumberUnitsPlaced() { return mPlaced.Count; }
        public int GetUnitPlaced(int index) { return mPlaced[index]; }

        /// <summary>
        /// Places the items count times, each time at a spot between the min and max distance from
        /// the location, with each item's units spread over its cluster distance.
        /// </summary>
        public void PlaceAtLoc(int player, float xFraction, float zFraction, int count = 1)
        {
            RandomMap map = RandomMap.Current;
            for (int n = 0; n < count; n++)
            {
                double angle = RandomMap.RandFloat(0, 2 * (float)Math.PI);
                float distance = RandomMap.RandFloat(MinDistance, MaxDistance);
                float x = map.XFractionToMeters(xFraction) + distance * (float)Math.Cos(angle);
                float z = map.ZFractionToMeters(zFraction) + distance * (float)Math.Sin(angle);
                foreach (var item in mItems)
                    for (int i = 0; i < item.count; i++)
                    {
                        var unit = new Unit { ID = map.Units.Count, Owner = player, Proto = item.proto, Def = this,
                            X = x + RandomMap.RandFloat(-item.cluster, item.cluster), Z = z + RandomMap.RandFloat(-item.cluster, item.cluster) };
                        map.Units.Add(unit);
                        mPlaced.Add(unit.ID);
                    }
            }
        }
    }

    public class Grouping
    {
        public string Name, GroupingName;
        public int Player;
        public float XFraction, ZFraction;
        public List<Class> Classes = new List<Class>();

        public Grouping(string name, string groupingName) { Name = name; GroupingName = groupingName; }
        public void AddToClass(Class c) { Classes.Add(c); }
        public void SetGroupingPlaceOffMapOK(bool ok) { }
        public void SetRotationType(GroupingRotationType type) { }
        public void SetRotateUnitOrientations(bool on) { }

        public void PlaceAtLoc(int player, float xFraction, float zFraction)
        {
            Player = player;
            XFraction = xFraction;
            ZFraction = zFraction;
            RandomMap.Current.Groupings.Add(this);
        }
    }
}
