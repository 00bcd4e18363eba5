/// <summary>
/// The JSON serializer a request or a data file uses.
/// </summary>
public enum EnumJsonSerializer
{
    NEWTONSOFT,
}
