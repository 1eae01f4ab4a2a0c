/*
 * Lists the install actions a run can pick, plus cancel and refused elevation.
 */
namespace BootstrapperApplication.Enums
{
    public enum InstallationMode
    {
        Undefined = 0,
        Install = 1,
        Uninstall = 2,
        Repair = 3,
        Cancel = 4,
        UACRefused = 5
    }
}
