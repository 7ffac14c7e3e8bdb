#region Usings

using System;
using System.Collections.Generic;
using System.IO;
using Crad.Windows.Forms.Actions;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using System.Reflection;

#endregion

namespace Seldelio.Valmemex.Framework {
	/// <summary>
	/// Container holding <see cref="Plugin"/>'s. Responsible for all interactions with <see cref="Plugin"/>'s.
	/// </summary>
	public class PluginContainer
	{
		private const int TEXT_MSG_LoadedPlugin_ID = 130;
		private const string TEXT_MSG_LoadedPlugin = "Loaded plugin: ";
		private const int TEXT_MSG_LoadedPluginFailed_ID = 131;
		private const string TEXT_MSG_LoadedPluginFailed ="Loading plugin failed: ";

		private const int TEXT_MSG_CreatedInstance_ID = 132;
		private const string TEXT_MSG_CreatedInstance = "Created instance of plugin: ";
		private const int TEXT_MSG_CreatedInstanceFailed_ID = 133;
		private const string TEXT_MSG_CreatedInstanceFailed = "Creating instance of plugin failed: ";

		private const int TEXT_MSG_CalledCreate_ID = 134;
		private const string TEXT_MSG_CalledCreate = "Called Create method of plugin: ";
		private const int TEXT_MSG_CalledCreateFailed_ID = 135;
		private const string TEXT_MSG_CalledCreateFailed = "Calling Create method of plugin failed: ";

		private const int TEXT_MSG_CalledInitialise_ID = 136;
		private const string TEXT_MSG_CalledInitialise = "Called Initialise method of plugin: ";
		private const int TEXT_MSG_CalledInitialiseFailed_ID = 137;
		private const string TEXT_MSG_CalledInitialiseFailed = "Calling Initialise method of plugin failed: ";

		private FrameworkForm parentForm;

		/// <summary>
		/// Parent form reference is needed for <see cref="Plugin"/>'s to use this container.
		/// </summary>
		/// <value>The parent form.</value>
		public FrameworkForm ParentForm 
		{
			get{ return parentForm;}
			set{ parentForm = value;}
		}

		/// <summary>
		/// Gets the startup path.
		/// </summary>
		/// <value>The startup path.</value>
		public string StartupPath
		{
			get{return startupPath;}
			set{startupPath = value;}
		}
		/// <summary>
		/// Gets the path which can be used for data shared between multiple users.
		/// </summary>
		/// <value>The common data path, e.g. C:\Document and Settings\All Users\.</value>
		public string CommonDataPath
		{
			get{return commonDataPath;}
			set{commonDataPath = value;}
		}
		/// <summary>
		/// Gets the user path which can be used by plugin's e.g. to store user settings with reference to the application path.
		/// </summary>
		/// <value>The user path, e.g. C:\Document and Settings\%USER%\Application Data\WMEB.</value>
		public string UserPath
		{
			get{return userPath;}
			set{userPath = value;}
		}
		/// <summary>
		/// Gets the temporary path which can be used by plugin's. This path is erased on shutdown of the application.
		/// </summary>
		/// <value>The temp path, e.g. %TMP%\WMEB.</value>
		public string TempPath
		{
			get{return tempPath;}
			set{tempPath = value;}
		}
		private object dragObject;
		/// <summary>
		/// Gets or sets the drag object.
		/// </summary>
		/// <value>The drag object.</value>
		public object DragObject
		{
			get{ return dragObject;}
			set{ dragObject = value;}
		}				

		/// <summary>
		/// Loads this instance.
		/// </summary>
		/// <param name="messenger">The messenger.</param>
		public void Load(IMessenger messenger)
		{
			IList<string> assemblyPaths = new List<string>();
			// Only libraries matching this name pattern in the startup folder are considered; a
			// plugin in any other file or subfolder is never found.
			string [] files = Directory.GetFiles(startupPath, "Seldelio.Valmemex.*.dll");
			foreach(string f in files)
			{
				// The host's own library matches the pattern too and is skipped here, so it is
				// never loaded a second time.
				if(Path.GetFileName(f).Contains("Seldelio.Valmemex.Framework"))
				{
					continue;
				}
				assemblyPaths.Add(f);
			}

			IList<Assembly> assemblies = new List<Assembly>();
			foreach(string f in assemblyPaths)
			{
				try
				{
					// GetFiles already returns full paths, and Path.Combine returns its second
					// argument unchanged when that argument is rooted, so this leaves the path as
					// it is.
					string fileName =  Path.Combine(startupPath, f);
					// A failure for one file is reported and loading carries on with the rest.
					Assembly a = Assembly.LoadFile(fileName);
					assemblies.Add(a);
					messenger.Message = PluginManager.GetMSGText(TEXT_MSG_LoadedPlugin_ID, TEXT_MSG_LoadedPlugin) + f;
				}
				catch(Exception e)
				{
					messenger.Message = PluginManager.GetMSGText(TEXT_MSG_LoadedPluginFailed_ID, TEXT_MSG_LoadedPluginFailed) + f;
					messenger.Message = e.Message;
				}
			}

			IList<Plugin> plugins = new List<Plugin>();
			foreach(Assembly a in assemblies)
			{
				try
				{
					// GetTypes throws if any type in the library cannot be loaded; the catch then
					// skips that whole library, including plugins already created from it, since
					// they were already added to the list.
					foreach(Type t in a.GetTypes())
					{
						// Only direct subclasses of Plugin qualify; a class deriving from an
						// intermediate subclass of Plugin is not picked up.
						if(t.BaseType == typeof(Plugin))
						{
							Plugin p = a.CreateInstance(t.FullName) as Plugin;
							p.ParentAssembly = a;
							string pluginNamespace = t.Namespace;
							// Each plugin's data and user folders are keyed by its namespace, so
							// two plugins in one namespace share folders.
							p.DataPath = MiscUtils.DetermineDataPath(startupPath, commonDataPath, pluginNamespace);
							p.UserPath = Path.Combine(userPath, pluginNamespace);
							plugins.Add(p);
							messenger.Message = PluginManager.GetMSGText(TEXT_MSG_CreatedInstance_ID, TEXT_MSG_CreatedInstance) + t.Name + a.FullName;
						}
					}
				}
				catch(Exception e)
				{
					messenger.Message = PluginManager.GetMSGText(TEXT_MSG_CreatedInstanceFailed_ID, TEXT_MSG_CreatedInstanceFailed) + a.FullName;
					messenger.Message = e.Message;
				}
			}

			// Create runs on every plugin before any Initialise, so during Initialise a plugin can
			// rely on all others having been created.
			IList<Plugin> pluginsCreated = new List<Plugin>();
			foreach(Plugin p in plugins)
			{
				try
				{
					p.Create(this, messenger);
					pluginsCreated.Add(p);
					messenger.Message = PluginManager.GetMSGText(TEXT_MSG_CalledCreate_ID, TEXT_MSG_CalledCreate) + p.Name;
				}
				catch(Exception e)
				{
					messenger.Message = PluginManager.GetMSGText(TEXT_MSG_CalledCreateFailed_ID, TEXT_MSG_CalledCreateFailed) + p.Name;
					messenger.Message = e.Message;
				}
			}
			foreach(Plugin p in pluginsCreated)
			{
				try
				{
					p.Initialise(messenger);
					// Only plugins whose Initialise succeeded are kept; every later lookup,
					// language change, finalise and close uses this list alone.
					pluginsInitialised.Add(p);
					messenger.Message = PluginManager.GetMSGText(TEXT_MSG_CalledInitialise_ID, TEXT_MSG_CalledInitialise) + p.Name;
				}
				catch(Exception e)
				{
					messenger.Message = PluginManager.GetMSGText(TEXT_MSG_CalledInitialiseFailed_ID, TEXT_MSG_CalledInitialiseFailed) + p.Name;
					messenger.Message = e.Message;
				}
			}
			//create temppath
			Directory.CreateDirectory(tempPath);
		}

		/// <summary>
		/// Registers the dock content.
		/// </summary>
		/// <param name="pane">The pane.</param>
		/// <param name="dockState">State of the dock.</param>
		/// <param name="visible">if set to <c>true</c> [visible].</param>
		public void RegisterDockContent(DockContent pane, DockState dockState, bool visible)
		{
            parentForm.RegisterDockContent( pane, dockState, visible);
		}


		/// <summary>
		/// Unregisters the dock content.
		/// </summary>
		/// <param name="pane">The pane.</param>
		public void UnRegisterDockContent(DockContent pane)
		{
			parentForm.UnRegisterDockContent(pane);
		}

		/// <summary>
		/// Requests the menu action.
		/// </summary>
		/// <param name="menuTree">The menu tree.</param>
		/// <param name="indexes">The indexes.</param>
		/// <param name="action">The action.</param>
		public void RequestMenuAction(string[] menuTree, int[] indexes, Crad.Windows.Forms.Actions.Action action)
		{
			parentForm.RequestMenuAction(menuTree, indexes, action);
		}

		/// <summary>
		/// Requests the menu item.
		/// </summary>
		/// <param name="menuTree">The menu tree.</param>
		/// <param name="indexes">The indexes.</param>
		public ToolStripMenuItem RequestMenuItem(string[] menuTree, int[] indexes)
		{
			return parentForm.RequestMenuItem(menuTree, indexes);
		}

		/// <summary>
		/// Requests the menu separator.
		/// </summary>
		/// <param name="menuTree">The menu tree.</param>
		/// <param name="indexes">The indexes.</param>
		/// <param name="index">The index.</param>
		public void RequestMenuSeparator(string[] menuTree, int[] indexes, int index)
		{
			parentForm.RequestMenuSeparator(menuTree, indexes, index);
		}

		/// <summary>
		/// Gets the plugins.
		/// </summary>
		/// <value>The plugins.</value>
		public IList<Plugin> Plugins
		{
			get
			{
				// Returns the live internal list, not a copy, so callers can change the set of
				// plugins seen by the container.
				return pluginsInitialised;
			}
		}

		/// <summary>
		/// Request from current users Language, i.e changes language of plugin GUI.
		/// </summary>
		/// <param name="languageIsoName">Name of the language ISO.</param>
		public void SetLanguage(string languageIsoName)
		{
			foreach(Plugin p in pluginsInitialised)
				p.SetLanguage(languageIsoName);
		}

		/// <summary>
		/// Have the plugins of this instance finalise.
		/// </summary>
		/// <returns><c>true</c> if finalised correctly, <c>false</c> otherwise
		/// </returns>
		public bool Finalise()
		{
			foreach(Plugin p in pluginsInitialised)
			{
				// An exception in a plugin's Finalise is shown to the user but counts as success;
				// only an explicit false result stops the loop.
				bool success = true;
				try
				{
					success = p.Finalise();
				}
				catch(Exception ex)
				{
					MessageBox.Show(ex.Message);
				}
				// The first plugin returning false aborts the run, and later plugins are not asked
				// to finalise.
				if(!success)
					return success;
			}
			return true;

		}
		/// <summary>
		/// Have the plugins of this instance close.
		/// </summary>
		public void Close()
		{
			// Each plugin is closed even if an earlier one throws, and the temp folder is removed
			// only after all plugins have closed.
			foreach(Plugin p in pluginsInitialised)
			{
				try
				{
					p.Close();
				}
				catch(Exception ex)
				{
					MessageBox.Show(ex.Message);
				}
			}

			//delete temppath
			MiscUtils.DeleteDirectory(tempPath);
		}
	
		/// <summary>
		/// Registers the dolmetsch.
		/// </summary>
		/// <param name="assembly">The assembly.</param>
		/// <param name="dolmetsch">The dolmetsch.</param>
		public void RegisterDolmetsch(Assembly assembly, Dolmetsch dolmetsch)
		{
			// One translator per assembly; registering the same assembly twice throws.
			registeredDolmetschers.Add(assembly, dolmetsch);
		}

		/// <summary>
		/// Unregisters the dolmetsch.
		/// </summary>
		/// <param name="assembly">The assembly.</param>
		/// <param name="dolmetsch">The dolmetsch.</param>
		public void UnRegisterDolmetsch(Assembly assembly, Dolmetsch dolmetsch)
		{
			// The translator argument is not compared, so this removes whatever is registered for
			// the assembly.
			if(registeredDolmetschers.ContainsKey(assembly))
				registeredDolmetschers.Remove(assembly);
		}

		/// <summary>
		/// Gets the specified translation with key.
		/// </summary>
		/// <param name="assembly">The assembly.</param>
		/// <param name="key">The key.</param>
		/// <param name="translation">The translation.</param>
		/// <returns>translated string if possible, otherwise <paramref name="translation"/></returns>
		public string Get(Assembly assembly, string key, string translation)
		{
			// With no translator for the assembly, the supplied default text is returned
			// unchanged.
			if(registeredDolmetschers.ContainsKey(assembly))
			{
				Dolmetsch d = registeredDolmetschers[assembly];
				return d.Get(key, translation);
			}
			else
				return translation;
		}

		/// <summary>
		/// Logs a specified text.
		/// </summary>
		/// <param name="text">The text.</param>
		/// <param name="level">The level.</param>
		public void Log(string text, LogLevel level)
		{
			parentForm.Log(text, level);
		}
		/// <summary>
		/// Logs the specified text.
		/// </summary>
		/// <param name="text">The text.</param>
		public void Log(string text)
		{
			parentForm.Log(text);
		}
		/// <summary>
		/// Gets the current plugin.
		/// </summary>
		/// <param name="assembly">The assembly.</param>
		/// <returns></returns>
		public Plugin GetCurrentPlugin(System.Reflection.Assembly assembly)
		{
			foreach(Plugin p in pluginsInitialised)
			{
				// Matches by assembly identity, so with several plugins in one library the first
				// one that was initialised is returned.
				if(p.ParentAssembly == assembly)
					return p;
			}
			return null;
		}
		#region private
		private List<Plugin> pluginsInitialised = new List<Plugin>();
		private Dictionary<Assembly, Dolmetsch> registeredDolmetschers = new Dictionary<Assembly, Dolmetsch>();

		private string startupPath = "";
		private string tempPath = "";
		private string commonDataPath = "";
		private string userPath = "";

		#region to plugins
		private void GetPluginPerType(FrameworkEventArgs args)
		{
			// On entry the payload holds the requested plugin type; on success it is replaced by
			// the first matching plugin, and on failure it is left as is.
			PluginType pluginType = (PluginType)args.Payload;
			foreach(Plugin plugin in pluginsInitialised)
			{
				if(plugin.PluginType == pluginType)
				{
					args.Payload = plugin;
					args.Result = Result.Success;
					return;
				}
			}
			args.Result = Result.Failed;
		}
		private void GetPluginsPerType(FrameworkEventArgs args)
		{
			// The payload type is replaced by an ArrayList that may be empty; the result is
			// Success even when nothing matches.
			PluginType pluginType = (PluginType)args.Payload;
			System.Collections.ArrayList plugins = new System.Collections.ArrayList();
			foreach(Plugin plugin in pluginsInitialised)
			{
				if(plugin.PluginType == pluginType)
					plugins.Add(plugin);
			}
			args.Payload = plugins;
			args.Result = Result.Success;
		}

		#endregion
		#endregion

		#region Request
		/// <summary>
		/// This method in its own is used to communicate with the containing plugins, i.e they 
		/// pass a <see cref="FrameworkEventArgs"/> object with a specified <see cref="Command"/>
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The e.</param>
		public void Request(object sender, EventArgs e)
		{
			// Event arguments of any other type are ignored without setting a result.
			FrameworkEventArgs args = e as FrameworkEventArgs;
			if(args == null)
				return;
			switch(args.Command)
			{
				case Command.GetPluginPerType:
					GetPluginPerType(args);
					break;
				case Command.GetPluginsPerType:
					GetPluginsPerType(args);
					break;
				case Command.RequestNetwork:
					// Network and device commands go on to the main window, which sets the result.
					ParentForm.Request(sender, args);
					break;
				case Command.ExploreNetwork:
					ParentForm.Request(sender, args);
					break;
				case Command.CreateDevice:
					ParentForm.Request(sender, args);
					break;
				default:
					// Unknown commands are marked Ignored so the sender can tell them apart from a
					// failed lookup.
					args.Result = Result.Ignored;
					break;
			}
		}


		#endregion
	}
}
