namespace BootstrapperApplication.Enums 
{
    /// <summary>
    /// Numeric values are fixed and ordered; code comparing or storing them as integers depends on
    /// these exact numbers, so append new states rather than renumbering.
    /// </summary>
    public enum BurnInstallationState
    {
        //
        // Résumé :
        //     Installation state is initializing.
        Initializing = 0,
        //
        // Résumé :
        //     Instance is present on the machine.
        Present = 1,
        //
        // Résumé :
        //     Instance is no present on the machine.
        NotPresent = 2,
        //
        // Résumé :
        //     New instance is present on the machine.
        Newer = 3,
        //
        // Résumé :
        //     Instance is applying.
        Applying = 4,
        //
        // Résumé :
        //     Instance has been applied.
        Applied = 5,
        //
        // Résumé :
        //     Instance installation has failed.
        Failed = 6
    }
}
