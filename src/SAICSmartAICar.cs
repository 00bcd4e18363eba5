/// <summary>
/// The traffic plugin's AI car with the project's car type.
/// </summary>
public class SAICSmartAICar : SAICSmartAICar<TrafficCarType>
{
}
