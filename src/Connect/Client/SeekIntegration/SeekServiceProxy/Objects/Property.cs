/*
 * A plain pair of name and value strings with no validation.
 */
namespace Connect.Client.SeekIntegration.SeekServiceProxy.Objects
{
    public class Property
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
