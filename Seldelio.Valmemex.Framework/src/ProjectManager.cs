/*
 * Tracks one active Project at a time and mediates creating, opening, saving and closing it. Every
 * project it builds gets this manager as owner, the current temp path, and a NameChanged handler
 * that re-raises the event from the manager, so listeners subscribe here once instead of per
 * project. An opened project replaces the active one only when Open succeeds; a failed open leaves
 * the previous project active and returns it. Device provider lookups go through
 * DeviceTypeManager, which must be set first or lookups return null.
 */
using System;

namespace Seldelio.Valmemex.Framework
{
    public class ProjectManager
    {
 
        private Project activeProject;
        private DeviceTypeManager deviceTypeManager;

        public ProjectManager()
        {

        }


        public Project ActiveProject
        {
            get { return activeProject; }
        }

        public DeviceTypeManager DeviceTypeManager
        {
            get { return deviceTypeManager; }
            set { deviceTypeManager = value; }
        }

        private const int TEXT_UI_NewProject_ID = 211;
        private const string TEXT_UI_NewProject = "New Project";

        private string tempPath = "";
        public string TempPath
        {
            get { return tempPath; }
            set { tempPath = value; }
        }

        /// <summary>
        /// Unlike MakeEmptyProject, sets no name, group or status; used only ahead of Open.
        /// </summary>
        private Project MakeTempProject()
        {
            Project returnValue = new Project();
            returnValue.NameChanged += this.project_NameChanged;
            returnValue.ProjectManager = this;
            returnValue.TempPath = tempPath;
            return returnValue;
        }

        /// <summary>
        /// Builds a blank project with a name looked up from plugin UI text, one group and Empty
        /// status.
        /// </summary>
        private Project MakeEmptyProject()
        {
            Project returnValue = new Project();
            returnValue.NameChanged += this.project_NameChanged;
            returnValue.ProjectManager = this;
            returnValue.Name = PluginManager.GetUIText(TEXT_UI_NewProject_ID, TEXT_UI_NewProject);
            returnValue.TempPath = tempPath;
            returnValue.AddGroup(); // Empty project has one group
            returnValue.Status = ProjectStatus.Empty;
            return returnValue;
        }

        private void project_NameChanged(object sender, ProjectEventArgs e)
        {
            OnNameChanged(e);
        }

        /// <summary>
        /// Replaces the active project without calling Close on it or detaching its NameChanged
        /// handler.
        /// </summary>
        public Project NewProject()
        {
            activeProject = MakeEmptyProject();
            return activeProject;
        }

        public Project OpenProject()
        {    
            Project project = MakeTempProject();
            // On failure the temp project is dropped and the prior active project, possibly null,
            // is returned.
            if (project.Open())
            {
                activeProject = null;
                activeProject = project;
            }
            return activeProject;
        }

        public Project OpenProject(string recentProjectFileName)
        {
            Project project = MakeTempProject();
            if (project.Open(recentProjectFileName))
            {
                activeProject = null;
                activeProject = project;
            }
            return activeProject;
        }

        /// <summary>
        /// Both save methods throw NullReferenceException when no project is active.
        /// </summary>
        public void SaveProject()
        {
            activeProject.Save();
        }

        public bool SaveAsProject()
        {
            return activeProject.SaveAs();
        }

        /// <summary>
        /// Returns true when nothing is open or Close succeeds; on false the project stays active
        /// and ProjectFileName stays empty.
        /// </summary>
        public bool CloseProject(out string ProjectFileName)
        {
            ProjectFileName = string.Empty;
            if (activeProject != null)
            {
                if (activeProject.Close())
                {
                    ProjectFileName = activeProject.FileName;
                    activeProject = null;
                    return true;
                }
                else
                    return false;
            }
            else
                return true;
        }

        public event EventHandler<ProjectEventArgs> NameChanged;
        protected virtual void OnNameChanged(ProjectEventArgs e)
        {
            if (NameChanged != null)
                NameChanged(this, e);
        }

        public Plugin GetDeviceProvider(Device device)
        {
            if (device == null)
                throw new ArgumentNullException("device");

            if (deviceTypeManager != null)
            {
                FrameworkEventArgs e = new FrameworkEventArgs(Command.GetDeviceProvider, device.ProviderId);
                deviceTypeManager.Request(this, e);
                // Only a successful request caches the payload on the device; a payload that isn't
                // a Plugin becomes null.
                if (e.Result == Result.Success)
                {
                    device.ProviderPlugin = e.Payload as Plugin;
                    return device.ProviderPlugin;
                }
            }
            return null;
        }
    }
}
