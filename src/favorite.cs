/*
 * Empty base class favorties with subclasses for a named point, a road link between two nodes, and
 * a named area.
 */
namespace ontheroad
{
    public class favorties
    {
    }

    public class loc_point : favorties
    {
        public string pointName { get; set; }
    }

    public class loc_line : favorties
    {
        public string linkID { get; set; }
        public string roadName { get; set; }
        public string startNode { get; set; }
        public string endNode { get; set; }
    }

    public class loc_area : favorties
    {
        public string areaName { get; set; }
    }
    
}
