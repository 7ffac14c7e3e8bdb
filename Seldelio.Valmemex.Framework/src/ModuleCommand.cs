/*
 * Lists seven module commands: three queries, entering, leaving and saving configuration mode, and
 * switching to boot mode.
 */
namespace Seldelio.Valmemex.Framework
{
    public enum ModuleCommand
    {
        GetModuleFamily,
        GetModuleVersion,
        GetModuleRevision,
        EnterConfigurationMode,
        ExitConfigurationMode,
        SaveConfiguration,
        SetIntoBootMode
    }
}
