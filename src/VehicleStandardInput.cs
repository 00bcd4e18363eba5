namespace EVP
{
    /// <summary>
    /// The vehicle plugin's input component with the project's suspension controllers.
    /// </summary>
    public class VehicleStandardInput : VehicleStandardInput<BackSuspensionController, FrontSuspensionController>
    {
    }
}
