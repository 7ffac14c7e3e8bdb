/*
 * Each member's value is a GUISTR row id, and the menu or label text is looked up by that number
 * rather than by the member's name.
 */
namespace Seldelio.Valmemex.TelnoVan
{
    /// <summary>
    /// GUISTR row ids of the plug-in's database for the document's menus and labels.
    /// </summary>
    public enum GuiStrID
    {
        /// <summary>
        /// The ids run without gaps from 12001 to 12029, so renumbering a member changes which text
        /// it shows.
        /// </summary>
        C3MGR_GuiStr_Device = 12001,
        C3MGR_GuiStr_SaveFile = 12002,
        C3MGR_GuiStr_Import = 12003,
        C3MGR_GuiStr_OpenTemplate = 12004,
        C3MGR_GuiStr_Export = 12005,
        C3MGR_GuiStr_FirmwareLink = 12006,
        C3MGR_GuiStr_FirmwareLibraryLink = 12007,
        C3MGR_GuiStr_Options = 12008,
        C3MGR_GuiStr_CommunicationParams = 12009,
        C3MGR_GuiStr_Tools = 12010,
        C3MGR_GuiStr_MotorManager = 12011,
        C3MGR_GuiStr_HydraulicsManager = 12012,
        C3MGR_GuiStr_ProfileViewer = 12013,
        C3MGR_GuiStr_Sysinfo = 12014,
        C3MGR_GuiStr_Helper = 12015,
        C3MGR_GuiStr_Debug = 12016,
        C3MGR_GuiStr_Help = 12017,
        C3MGR_GuiStr_Online = 12018,
        C3MGR_GuiStr_ShowC3MgrVersion = 12019,
        C3MGR_GuiStr_StartC3MgrHelp = 12020,
        C3MGR_GuiStr_C3Survey = 12021,
        C3MGR_GuiStr_PrintPreview = 12022,
        C3MGR_GuiStr_ComParams = 12023,
        C3MGR_GuiStr_Knowledgebase = 12024,
        C3MGR_GuiStr_Administration = 12025,
        C3MGR_GuiStr_ManageFwp = 12026,
        C3MGR_GuiStr_ManageIEC = 12027,
        C3MGR_GuiStr_PageOptimize = 12028,
        /// <summary>
        /// New members can go up to 12099; 12100 and 12101 are already GUISTR rows used by
        /// Errorid's busy statuses.
        /// </summary>
        C3MGR_GuiStr_CompleteWizard = 12029
    }
}
