/*
 * Manages a site's page templates, which sit under cgi-bin\templates in the web path. Query lists
 * the template group files in the groups folder. Import copies a template tree from the source
 * path into the site, then writes name;value arguments as system parameters through a helper that
 * Initialize connects to the site database. Export works outward from the chosen groups. It
 * collects the templates those groups use, then the data controls and resource files those
 * templates name, and copies each item once under the target path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using VelleRix.SM;

namespace VelleRix.CD.Components
{
    [Serializable]
    public class TemplateProcessor
        : BaseProcessor 
    {
        /// <summary>
        /// Built in Initialize, which Execute runs before every command; of the commands here, only
        /// Import uses it.
        /// </summary>
        private CDHelper helper;

        /// <summary>
        /// 默认构造函数
        /// </summary>
        public TemplateProcessor()
        {
            data = new List<ComponentData>();
        }

        /// <summary>
        /// Clears earlier results so that repeated Query calls on one instance do not pile up
        /// entries. Each group file yields one entry, with the file name as ID and the group's name
        /// and description.
        /// </summary>
        protected override void Query()
        {
            data.Clear();
            string template_path = GroupPath;

            DirectoryInfo exp_dir = new DirectoryInfo(template_path);

            // Lists only the .xml files directly inside the groups folder; that folder must exist,
            // or GetFiles throws.
            FileInfo[] finfos = exp_dir.GetFiles("*.xml", SearchOption.TopDirectoryOnly);
            foreach (FileInfo info in finfos)
            {
                ComponentData item = new ComponentData();
                TemplateGroup group = new TemplateGroup();
                group.FromFile(template_path, info.Name);

                item.ID = info.Name;
                item.Title = group.Name;
                item.Description = group.Description;
                item.Title = group.Name;

                data.Add(item);
            }
        }

        private string DatabasePath
        {
            get
            {
                return Path.Combine(this.Config.WebPath, @"App_Data\Xml");
            }
        }

        private string ConfigPath
        {
            get 
            {
                return Path.Combine(this.Config.WebPath, @"Config\db.config");
            }
        }

        /// <summary>
        /// Connects the helper's assistant with the site's Config\db.config when it exists, or with
        /// default settings when it does not. It replaces {$App} with the web path and then loads
        /// data sources from App_Data\Xml.
        /// </summary>
        protected override void Initialize()
        {
            helper = new CDHelper();
            helper.Assistant = new Thinkment.Data.ObjectAssistant();

            VelleRix.CD.Config.BaseConfigInfo config=new VelleRix.CD.Config.BaseConfigInfo() ;
            if (File.Exists(ConfigPath))
            {
                config = VelleRix.CD.Config.BaseConfigs.Deserialize(ConfigPath);
            }
            config.DBConnectionString = config.DBConnectionString.Replace("{$App}", this.Config.WebPath);
            helper.Assistant.LoadDBConnectionString(config.DBConnectionString,config.DBDriver );
            helper.Assistant.LoadDataSource(DatabasePath, "VelleRix.CD");
        }

        /// <summary>
        /// 导入数据
        /// </summary>
        protected override void Import()
        {
            // 首先导入模板
            string src_path = this.Config.SourcePath;
            string dest_path = TemplatePath;

            // The whole source tree is copied into the template folder before any argument is
            // applied.
            Helper.CopyDirectory(src_path, dest_path);

            //新建栏目，导入栏目
            if (this.Config.Arguments != null && this.Config.Arguments.Length > 0)
            {
                //需要建立
                foreach (string s in this.Config.Arguments)
                {
                    // Only arguments with text before a semicolon are used; the name is taken from
                    // before the first semicolon and the value from after it.
                    if (s.IndexOf(";") > 0)
                    {
                        string name = s.Substring(0, s.IndexOf(";"));
                        string value = s.Substring(s.IndexOf(";") + 1);
                        helper.UpdateSystemParameter(name, value, this.Config.WebPath);
                    }
                }
            }
        }

        /// <summary>
        /// Creates dest's folder when needed and overwrites any existing file. A missing source is
        /// skipped without error, which lets Export try optional companions such as the .cs and
        /// .jpg files.
        /// </summary>
        private void CopyFile(string src, string dest)
        {
            if (File.Exists(src))
            {
                string dest_dir = Path.GetDirectoryName(dest);
                if (!Directory.Exists(dest_dir))
                {
                    Directory.CreateDirectory(dest_dir);
                }
                File.Copy(src, dest, true);
            }
        }

        protected override void Export()
        {
            List<FileInfo> finfos = new List<FileInfo>();
            List<string> templates = new List<string>();
            List<string> controls = new List<string>();
            List<string> files = new List<string>();
            List<string> dfiles = new List<string>();

            string template_path = GroupPath;
            string exp_path=this.Config.TargetPath ;

            DirectoryInfo exp_dir = new DirectoryInfo(template_path);

            FileInfo[] ifinfos = exp_dir.GetFiles("*.xml", SearchOption.TopDirectoryOnly);
            foreach (FileInfo info in ifinfos)
            {
                // With null Arguments every group is exported. Otherwise only groups whose file
                // name matches an argument are exported, ignoring case, so "home.XML" selects
                // home.xml.
                if (this.Config.Arguments != null && !InArguments(info.Name))
                    continue;
                //需要导出
                finfos.Add(info);
            }

            //模板组编辑文件导出
            foreach (FileInfo info in finfos)
            {
                // Each group file is copied into groups\ under the target path, together with its
                // .jpg preview when one exists.
                string exp_dest_file = Path.Combine(exp_path, "groups\\" + info.Name);
                CopyFile(info.FullName, exp_dest_file);
                CopyFile(info.FullName + ".jpg", exp_dest_file + ".jpg");

                //读取模板组
                TemplateGroup group = new TemplateGroup();
                group.FromFile(template_path, info.Name);
                // The Template and DetailTemplate of every item are each collected once, in the
                // order first seen across the groups.
                foreach (TemplateGroup.Item i in group.Items)
                {
                    //添加模板
                    if (!templates.Contains(i.Template))
                        templates.Add(i.Template);

                    //添加模板详细页
                    if (!templates.Contains(i.DetailTemplate))
                        templates.Add(i.DetailTemplate);
                }


            }

            //模板导出
            foreach (string tfile in templates)
            {
                string src_file = Path.Combine(TemplatePath, tfile);
                string exp_dest_file = Path.Combine(exp_path, tfile);

                // A template is exported only when both the file and its .xml description exist.
                // Otherwise its controls and resource files are not collected either.
                if (File.Exists(src_file) && File.Exists(src_file + ".xml"))
                {
                    CopyFile(src_file, exp_dest_file);
                    CopyFile(src_file + ".xml", exp_dest_file + ".xml");
                    CopyFile(src_file + ".cs", exp_dest_file + ".cs");
                    CopyFile(src_file + ".jpg", exp_dest_file + ".jpg");

                    //导出此模板所对应的数据控件
                    Template temp = new Template();
                    temp.FromFile(TemplatePath, tfile + ".xml");
                    // Control names and resource file names are merged across all templates
                    // without duplicates, so a control shared by two templates is copied once.
                    foreach (string s in temp.Controls)
                    {
                        if (!controls.Contains(s))
                            controls.Add(s);
                    }

                    foreach (ResourceFile s in temp.Files)
                    {
                        if (!dfiles.Contains(s.FileName))
                            dfiles.Add(s.FileName);
                    }

                }
            }

            //导出数据控件
            foreach (string control in controls)
            {
                string src_file = Path.Combine(DataControlPath, control);
                // Controls are written to controls\ in the target, taken from
                // cgi-bin\templates\controls.
                string exp_dest_file = Path.Combine(exp_path, @"controls\" + control);

                if (File.Exists(src_file) && File.Exists(src_file + ".xml"))
                {
                    CopyFile(src_file, exp_dest_file);
                    CopyFile(src_file + ".xml", exp_dest_file + ".xml");
                    CopyFile(src_file + ".cs", exp_dest_file + ".cs");
                    CopyFile(src_file + ".jpg", exp_dest_file + ".jpg");

                    DataControl ctrl = new DataControl();
                    // The control's resource files are gathered here and copied by the last loop.
                    ctrl.FromFile(DataControlPath, control + ".xml");
                    foreach (ResourceFile f in ctrl.Files)
                    {
                        if (!files.Contains(f.FileName))
                            files.Add(f.FileName);
                    }
                }
            }

            //导出xslt
            foreach (string s in dfiles)
            {
                string src_file = Path.Combine(TemplatePath, s);
                // Template resource files are read from the template folder and written under
                // templates\ in the target, while control resource files go to
                // templates\controls\.
                string exp_dest_file = Path.Combine(exp_path, @"templates\" + s);
                if (File.Exists(src_file))
                {
                    CopyFile(src_file, exp_dest_file);
                }
            }

            foreach (string s in files)
            {
                string src_file = Path.Combine(DataControlPath, s);
                string exp_dest_file = Path.Combine(exp_path,
                    @"templates\controls\" + s);

                if (File.Exists(src_file))
                {
                    CopyFile(src_file, exp_dest_file);
                }
            }
        }

        private string GroupPath
        {
            get
            {
                // All three folders hang off the web path: cgi-bin\templates holds the templates,
                // with groups and controls as subfolders.
                return Path.Combine(this.Config.WebPath,
                    @"cgi-bin\templates\groups");
            }
        }

        private string DataControlPath
        {
            get
            {
                return Path.Combine(this.Config.WebPath,
                    @"cgi-bin\templates\controls");
            }
        }

        private string TemplatePath
        {
            get
            {
                return Path.Combine(this.Config.WebPath,
                    @"cgi-bin\templates");
            }
        }
    }
}
