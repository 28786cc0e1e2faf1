using System;
using System.Collections.Generic;
using System.Linq;
using AOMary;

public partial class RMScript : RandomMap
{
	/// <summary>
	/// Places groups of gaia units of one proto, each group between min and max (map fractions)
	/// from (x, z) with the given constraints, its units spread over the cluster distance.
	/// </summary>
	void placeGaiaGroups(List<Constraint> constraints, string name, string proto, int groups, int perGroup,
	                     float clusterDistance, float min, float max, float x, float z)
	{
		ObjectDef resource = new ObjectDef(name);
		resource.AddItem(proto, perGroup, clusterDistance);
		resource.SetMinDistance(XFractionToMeters(min));
		resource.SetMaxDistance(XFractionToMeters(max));
		if (constraints != null)
			constraints.ForEach(c => resource.AddConstraint(c));
		resource.PlaceAtLoc(0, x, z, groups);
	}

	void createGoldMine(List<Constraint> constraints, string name, int count, float min, float max, float x, float z, mapMineSizes size)
	{
		placeGaiaGroups(constraints, name, "MineGold", count, 1, 0, min, max, x, z);
	}

	void createStoneMine(List<Constraint> constraints, string name, int count, float min, float max, float x, float z, mapMineSizes size)
	{
		placeGaiaGroups(constraints, name, "MineStone", count, 1, 0, min, max, x, z);
	}

	/// <summary>Places clusters of gold mines; a mine count below one places none.</summary>
	void createMineCluster(List<Constraint> constraints, string name, int clusters, float min, float max, float x, float z,
	                       int mines, mapMineSizes size)
	{
		placeGaiaGroups(constraints, name, "MineGold", clusters, mines, 10, min, max, x, z);
	}

	void createBerryTrees(List<Constraint> constraints, string name, int count, int bushes, float min, float max, float x, float z)
	{
		placeGaiaGroups(constraints, name, "BerryBush", count, bushes, 4, min, max, x, z);
	}

	/// <summary>Places the groups of huntables within max of (x, z), each of minPerGroup to maxPerGroup animals.</summary>
	void createSkirmishHuntables(List<Constraint> constraints, string name, int groups, int minPerGroup, int maxPerGroup,
	                             float max, float x, float z)
	{
		for (int i = 0; i < groups; i++)
			placeGaiaGroups(constraints, name, "Deer", 1, RandInt(minPerGroup, maxPerGroup), 4, 0, max, x, z);
	}

	/// <summary>Places the total of huntables anywhere on the map, in groups of minPerGroup to maxPerGroup.</summary>
	void createHuntables(List<Constraint> constraints, int total, int minPerGroup, int maxPerGroup)
	{
		for (int placed = 0; placed < total; )
		{
			int count = Math.Min(RandInt(minPerGroup, maxPerGroup), total - placed);
			placeGaiaGroups(constraints, "huntables", "Deer", 1, count, 4, 0, 0, RandFloat(0, 1), RandFloat(0, 1));
			placed += count;
		}
	}

	void createShoreFish(List<Constraint> constraints, string name, int count, float min, float max, float x, float z)
	{
		placeGaiaGroups(constraints, name, "Fish", count, 1, 0, min, max, x, z);
	}

	void createWaterFish(List<Constraint> constraints, string name, int count, float min, float max, float x, float z)
	{
		placeGaiaGroups(constraints, name, "Fish", count, 1, 0, min, max, x, z);
	}

	/// <summary>
	/// Splits the total over the four quadrants, the first quadrants taking the remainder, and hands
	/// each quadrant's direction (xDir and zDir, -1 or 1), index (0 to 3) and count to place.
	/// </summary>
	void PlaceResourceInQuadrants(int total, Action<int, int, int, int> place)
	{
		for (int index = 0; index < 4; index++)
			place(index % 2 == 0 ? -1 : 1, index < 2 ? -1 : 1, index, total / 4 + (index < total % 4 ? 1 : 0));
	}

	/// <summary>The distance between two map positions, in map fractions.</summary>
	float VectorDistance(Vector<float> a, Vector<float> b)
	{
		return (float)Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Z - b.Z) * (a.Z - b.Z));
	}

	/// <summary>Each index from 0 to count - 1 once, in random order.</summary>
	List<int> GenerateRandomAttackIndexList(int count)
	{
		List<int> indices = Enumerable.Range(0, count).ToList();
		for (int i = count - 1; i > 0; i--)
		{
			int j = RandInt(0, i);
			(indices[i], indices[j]) = (indices[j], indices[i]);
		}
		return indices;
	}
}
