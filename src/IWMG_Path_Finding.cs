/*
 * Declares two methods that return a WMG_Link list between two WMG_Node values; the second also
 * takes an includeRadii flag.
 */
using UnityEngine;
using System.Collections.Generic;

public interface IWMG_Path_Finding
{
	List<WMG_Link> FindShortestPathBetweenNodes(WMG_Node fromNode, WMG_Node toNode);
	List<WMG_Link> FindShortestPathBetweenNodesWeighted(WMG_Node fromNode, WMG_Node toNode, bool includeRadii);
}
