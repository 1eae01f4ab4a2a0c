namespace BootstrapperApplication.Enums 
{
    /// <summary>
    /// Values are raw exit codes; 1602 is the standard Windows Installer user-cancel result.
    /// </summary>
    public enum WixError
    {
        //
        // Résumé :
        //     User cancel during installation
        //     http://msdn.microsoft.com/en-us/library/windows/desktop/aa372835(v=vs.85).aspx
        InstallUserExit = 1602,
    }
}
