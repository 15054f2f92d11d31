namespace DALNOVAN.DeviceCmdInterface
{
    /// <summary>
    /// A parameter set of the display's command interface; the user and admin parameter
    /// handlers are such libraries.
    /// </summary>
    public interface SolarDisplayFunctionLibrary
    {
    }
}
