namespace valvivex.CareMap.Core
{
    public class QueueElement
    {
        public string XmlResponse { get; set; }
        public string RequestID { get; set; }
    }
}
