namespace Seldelio.Valmemex.TelnoVan
{
    /// <summary>
    /// Notify ids the C3 Manager's up/download engine (MASTE) sends with its WM_NOTIFY messages;
    /// WParam is the id, LParam the parameter. They sit in the same number space as the ids that
    /// C3MgrHelper tests as literals (2 instance closed, 200/299 up/download busy, 400/499 wizard,
    /// 1000/1001 port status, 1010 communication dialog, 9000-9999 errors, 20000-29999 user
    /// actions): the messages lie in the up/download block 201-299, FINISHED is its end (299), and the
    /// errors lie in the error range, so without an up/download dialog they are claimed as errors.
    /// The C3 Manager stand-in (stubs/C3Mgr2HostControl) uses the same numbers.
    /// </summary>
    public enum NOTIFY_MASTE
    {
        /// <summary>The configuration download into the drive has started.</summary>
        CONFIG_DOWNLOAD_STARTED = 201,
        /// <summary>The configuration download has ended; the parameter is the date (yyyyMMdd), 0 after a COMM_ERROR.</summary>
        CONFIG_DOWNLOAD_OK = 202,
        /// <summary>The configuration upload from the drive has started.</summary>
        CONFIG_UPLOAD_STARTED = 203,
        /// <summary>The configuration upload has ended; a parameter below 1 means it failed.</summary>
        CONFIG_UPLOAD_OK = 204,
        /// <summary>The firmware package download has started.</summary>
        FW_PACKAGE_DL_STARTED = 205,
        /// <summary>The firmware package download has ended; the parameter is 0 (done), 1001 (older version) or an error code.</summary>
        FW_PACKAGE_DL_OK = 206,
        /// <summary>The group identification has ended; the parameter is the number of drives found.</summary>
        GROUP_DEVICE_IDENT_FINISHED = 207,
        /// <summary>Progress; the parameter is the value reached.</summary>
        PROGRESS = 210,
        /// <summary>A status report; the parameter is an ERRORSTR id.</summary>
        STATUS = 211,
        /// <summary>An up/download has ended (the same message as the busy end, 299).</summary>
        FINISHED = 299,
        /// <summary>A communication error; the parameter is the error code (ERRORSTR 1000 + code).</summary>
        COMM_ERROR = 9001,
        /// <summary>The configuration upload failed; the parameter is the error code.</summary>
        CONFIG_UPLOAD_ERROR = 9002,
        /// <summary>The firmware package download failed; the parameter is the error code.</summary>
        FW_PACKAGE_DL_ERROR = 9003
    }
}
