// replacement for the outside CaldeLia.Modules library: modules, their manager and a scanner for plug-ins
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text.RegularExpressions;

namespace CaldeLia.Modules {

    public interface IModule {
    }

    public interface IRunnableModule : IModule {
        void Start();

        void Stop();
    }

    /// <summary>
    /// key under which commands reach a module
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ModuleKeyAttribute : Attribute {
        public ModuleKeyAttribute(string key) {
            Key = key;
        }

        public string Key { get; }
    }

    /// <summary>
    /// names the type of a module which has to start first
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class DependencyAttribute : Attribute {
        public DependencyAttribute(string moduleTypeName) {
            ModuleTypeName = moduleTypeName;
        }

        public string ModuleTypeName { get; }
    }

    /// <summary>
    /// information about a module in a manager
    /// </summary>
    public class ModuleInformation {
        public IModule Module { get; set; }

        public string Key { get; set; }
    }

    /// <summary>
    /// holds modules, starts them in the order of their dependencies and runs commands on them
    /// </summary>
    public class ModuleManager<T> where T : ModuleInformation, new() {
        private static readonly Regex commandpattern = new Regex(@"^\s*(\w+)\.(\w+)\((.*)\)\s*$");
        private readonly object modulelock = new object();
        private readonly List<T> modules = new List<T>();
        private readonly List<IRunnableModule> started = new List<IRunnableModule>();

        public void AddModule(IModule module) {
            lock(modulelock)
                modules.Add(new T { Module = module, Key = module.GetType().GetCustomAttribute<ModuleKeyAttribute>()?.Key });
        }

        public TModule GetModule<TModule>() {
            lock(modulelock)
                return modules.Select(m => m.Module).OfType<TModule>().FirstOrDefault();
        }

        public void Start() {
            lock(modulelock) {
                HashSet<IModule> visited = new HashSet<IModule>();
                foreach(T information in modules)
                    StartModule(information.Module, visited);
            }
        }

        private void StartModule(IModule module, HashSet<IModule> visited) {
            if(!visited.Add(module))
                return;
            foreach(DependencyAttribute dependency in module.GetType().GetCustomAttributes<DependencyAttribute>())
                foreach(T information in modules.Where(m => m.Module.GetType().Name == dependency.ModuleTypeName))
                    StartModule(information.Module, visited);
            if(module is IRunnableModule runnable) {
                runnable.Start();
                started.Add(runnable);
            }
        }

        public void Stop() {
            lock(modulelock) {
                for(int index = started.Count - 1; index >= 0; --index)
                    started[index].Stop();
                started.Clear();
            }
        }

        /// <summary>
        /// executes a command like 'key.method(argument, argument)'
        /// </summary>
        public void ExecuteCommand(string command) {
            Match match = commandpattern.Match(command);
            if(!match.Success)
                throw new FormatException($"'{command}' is no command");

            IModule module;
            lock(modulelock)
                module = modules.FirstOrDefault(m => string.Equals(m.Key, match.Groups[1].Value, StringComparison.OrdinalIgnoreCase))?.Module;
            if(module == null)
                throw new KeyNotFoundException($"No module with key '{match.Groups[1].Value}'");

            string arguments = match.Groups[3].Value.Trim();
            string[] values = arguments.Length == 0 ? new string[0] : arguments.Split(',').Select(a => a.Trim()).ToArray();
            MethodInfo method = module.GetType().GetMethods().FirstOrDefault(m => string.Equals(m.Name, match.Groups[2].Value, StringComparison.OrdinalIgnoreCase) && m.GetParameters().Length == values.Length);
            if(method == null)
                throw new MissingMethodException(module.GetType().Name, match.Groups[2].Value);

            ParameterInfo[] parameters = method.GetParameters();
            try {
                method.Invoke(module, values.Select((v, i) => parameters[i].ParameterType.IsEnum ? Enum.Parse(parameters[i].ParameterType, v, true) : Convert.ChangeType(v, parameters[i].ParameterType, CultureInfo.InvariantCulture)).ToArray());
            }
            catch(TargetInvocationException ex) {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
            }
        }
    }

    /// <summary>
    /// finds modules in the assemblies of a folder
    /// </summary>
    public class ModuleScanner {
        private readonly string directory;

        public ModuleScanner(string directory) {
            this.directory = directory;
        }

        public IEnumerable<IModule> ScanForModules(object context, Func<Type, bool> filter) {
            if(!Directory.Exists(directory))
                yield break;

            foreach(string file in Directory.GetFiles(directory, "*.dll"))
                foreach(Type type in Assembly.LoadFrom(file).GetExportedTypes().Where(t => typeof(IModule).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface && (filter == null || filter(t)))) {
                    ConstructorInfo constructor = type.GetConstructors().FirstOrDefault(c => c.GetParameters().Length == 1 && c.GetParameters()[0].ParameterType.IsInstanceOfType(context));
                    yield return (IModule)(constructor != null ? constructor.Invoke(new[] { context }) : Activator.CreateInstance(type));
                }
        }
    }
}
