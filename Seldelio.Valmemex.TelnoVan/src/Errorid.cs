namespace Seldelio.Valmemex.TelnoVan
{
    /// <summary>
    /// Status and error ids. Each member is a row id of the table its caller reads: the GUI status
    /// ids are GUISTR rows, TheC3managerFileIsNotFound an ERRORSTR row, C3_KNOWLEDGEBASE a SYSCONST
    /// row. Nothing clears the status labels.
    /// </summary>
    public enum Errorid
    {
        /// <summary>No status: the labels are cleared.</summary>
        Nothing = 0,
        /// <summary>ERRORSTR: the C3 Manager program is not found (the path is appended).</summary>
        TheC3managerFileIsNotFound = 102,
        /// <summary>SYSCONST: the address of the C3 knowledge base.</summary>
        C3_KNOWLEDGEBASE = 200,
        /// <summary>GUISTR: the form is busy (wizard or up/download running).</summary>
        Doing_Wizard = 12100,
        /// <summary>GUISTR: the optimization is running.</summary>
        Doing_Optimization = 12101
    }
}
