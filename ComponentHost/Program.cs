// The example host of site components: reads the Codon entries of a component package (.zip) or
// manifest (.xml), creates each Codon's class from its class and assembly names, gives it the site,
// the paths and the command, runs it and prints what it returns.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using VelleRix;
using VelleRix.SM;

namespace ComponentHost
{
    public static class Program
    {
        const string Usage = "usage: ComponentHost.exe package.zip|manifest.xml command site [-data path] [-source path] [-target path] [argument...]";

        public static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine(Usage);
                return 1;
            }
            try
            {
                Run(args, Console.Out);
                return 0;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                return 1;
            }
        }

        /// <summary>Runs every Codon of the package or manifest with the settings of the command line (as Main takes them).</summary>
        public static void Run(string[] args, TextWriter output)
        {
            ComponentCommands command = (ComponentCommands)Enum.Parse(typeof(ComponentCommands), args[1], true);
            // Full paths: under Mono, MONO_IOMAP maps the processors' Windows-style paths, but it does
            // not find the folders they list when the path is relative.
            Configuration config = new Configuration();
            config.WebPath = Path.GetFullPath(args[2]);
            List<string> arguments = new List<string>();
            for (int i = 3; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "-data": config.DataPath = Path.GetFullPath(args[++i]); break;
                    case "-source": config.SourcePath = Path.GetFullPath(args[++i]); break;
                    case "-target": config.TargetPath = Path.GetFullPath(args[++i]); break;
                    default: arguments.Add(args[i]); break;
                }
            }
            // Without arguments Arguments stays null, which the processors take as "all".
            if (arguments.Count > 0)
                config.Arguments = arguments.ToArray();
            // The components run as under the site: in an application domain of the site folder, which
            // is thus "{$App}" of its data-source files and the folder of its log, with the assemblies of
            // its bin; those the bin lacks (the processors) come from beside the host.
            AppDomainSetup setup = new AppDomainSetup();
            setup.ApplicationBase = config.WebPath;
            setup.PrivateBinPath = "bin";
            AppDomain site = AppDomain.CreateDomain(config.WebPath, null, setup);
            try
            {
                // CodeBase: the host's own file, where a runner that shadow-copies it has put a copy alone.
                site.CreateInstanceFrom(new Uri(typeof(HostAssemblies).Assembly.CodeBase).LocalPath, typeof(HostAssemblies).FullName);
                Run(site, args[0], command, config, output);
            }
            finally
            {
                AppDomain.Unload(site);
            }
        }

        static void Run(AppDomain site, string file, ComponentCommands command, Configuration config, TextWriter output)
        {
            foreach (CompFile.Comp comp in Load(file))
            {
                foreach (CompFile.Codon codon in comp.Codons)
                {
                    ISiteComponent component = (ISiteComponent)site.CreateInstanceAndUnwrap(codon.AssemblyName, codon.ClassName);
                    component.Config = config;
                    component.Command = command;
                    component.Execute();
                    output.WriteLine("{0} / {1}: {2}", comp.Name, codon.Name, command);
                    foreach (ComponentData d in component.Data)
                        output.WriteLine("{0}\t{1}\t{2}", d.ID, d.Title, d.Description);
                    output.WriteLine("ReturnCode: {0}, Message: {1}", component.ReturnCode, component.Message);
                }
            }
        }

        /// <summary>The components of a package, checked and read by ComponentFileChecker, or of a manifest.</summary>
        static List<CompFile.Comp> Load(string file)
        {
            if (string.Equals(Path.GetExtension(file), ".zip", StringComparison.OrdinalIgnoreCase))
            {
                ComponentFileChecker checker = new ComponentFileChecker();
                checker.FileName = file;
                checker.TempPath = Path.GetTempPath();
                checker.Validate();
                return checker.Components;
            }
            CompFile manifest = new CompFile(file);
            manifest.Load();
            return manifest.Components;
        }
    }

    /// <summary>Made in the site's domain: loads there the assemblies beside the host that the site's bin lacks.</summary>
    public class HostAssemblies
    {
        public HostAssemblies()
        {
            string folder = Path.GetDirectoryName(typeof(HostAssemblies).Assembly.Location);
            AppDomain.CurrentDomain.AssemblyResolve += delegate(object sender, ResolveEventArgs e)
            {
                string file = Path.Combine(folder, new AssemblyName(e.Name).Name);
                return File.Exists(file + ".dll") ? Assembly.LoadFrom(file + ".dll") : File.Exists(file + ".exe") ? Assembly.LoadFrom(file + ".exe") : null;
            };
        }
    }
}
