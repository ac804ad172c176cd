/*
 * Serves as the shared base for site components. A caller sets Config and Command and then calls
 * Execute. Execute runs the Initialize hook and then calls the one virtual method that matches the
 * command. Every command method is empty by default, so a subclass overrides only the commands it
 * supports, and any other command finishes without doing anything. Subclasses report back by
 * adding to the protected data list and by setting returnCode and message, which callers read
 * through Data, ReturnCode and Message.
 */
using System;
using System.Collections.Generic;
using VelleRix.SM;

namespace VelleRix.CD.Components
{
    /// <summary>
    /// Because the class derives from MarshalByRefObject, callers in another application domain
    /// work through a proxy, and the object stays in the domain that created it.
    /// </summary>
    public class BaseProcessor
        : MarshalByRefObject, ISiteComponent
    {
        /// <summary>
        /// Subclass commands such as Query fill this list. Data hands out a new array built from
        /// it, so callers cannot add entries to the list or remove them.
        /// </summary>
        protected List<ComponentData> data;
        private Configuration config;
        private ComponentCommands command;
        protected int returnCode;
        protected string message;

        /// <summary>
        /// 获取或者设置执行的命令。
        /// </summary>
        public ComponentCommands Command
        {
            get { return command; }
            set { command = value; }
        }

        /// <summary>
        /// Runs at the start of every Execute, before the command method. Config must already be
        /// assigned for overrides that read it.
        /// </summary>
        protected virtual void Initialize() { }

        /// <summary>
        /// 默认构造函数
        /// </summary>
        public BaseProcessor()
        {
            data = new List<ComponentData>();
        }

        #region ISiteComponent Members

        public ComponentData[] Data
        {
            get { return data.ToArray(); }
        }

        public Configuration Config
        {
            get { return config; }
            set { config = value; }
        }

        public int ReturnCode
        {
            get { return returnCode; }
        }

        public string Message
        {
            get { return message; }
        }

        #endregion

        /// <summary>
        /// Compares s with each configuration argument, ignoring case, and returns false when
        /// Arguments is null. Config must be set, or reading Arguments throws.
        /// </summary>
        protected bool InArguments(string s)
        {
            if (this.Config.Arguments != null)
            {
                foreach (string a in this.Config.Arguments)
                {
                    if (string.Compare(a, s, true) == 0)
                        return true;
                }
            }
            return false;
        }

        public void Execute()
        {
            Initialize();
            // A command that matches no case leaves Execute with only the work done by Initialize.
            switch (Command)
            {
                case ComponentCommands.Backup:
                    Backup();
                    break;
                case ComponentCommands.Export:
                    Export();
                    break;
                case ComponentCommands.Import:
                    Import();
                    break;
                case ComponentCommands.Install:
                    Install();
                    break;
                case ComponentCommands.Optimize:
                    Optimize();
                    break;
                case ComponentCommands.Ping:
                    Ping();
                    break;
                case ComponentCommands.Query:
                    Query();
                    break;
                case ComponentCommands.Restore:
                    Restore();
                    break;
                case ComponentCommands.Uninstall:
                    Uninstall();
                    break;
                case ComponentCommands.Update:
                    Update();
                    break;
                case ComponentCommands.Validate:
                    Validate();
                    break;
            }
        }

        protected virtual void Backup() { }

        protected virtual void Export() { }

        protected virtual void Import() { }

        protected virtual void Install() { }

        protected virtual void Uninstall() { }

        protected virtual void Optimize() { }

        protected virtual void Ping() { }

        protected virtual void Query() { }

        protected virtual void Restore() { }

        protected virtual void Update() { }

        protected virtual void Validate() { }
    }
}
