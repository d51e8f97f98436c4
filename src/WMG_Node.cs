/// <summary>
/// A node of the graph library, named by IWMG_Path_Finding; nothing in this program uses it.
/// </summary>
public class WMG_Node {
}
