using System;
using System.CodeDom.Compiler;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using CaldeLia.CanViz.Data.Packets;
using CaldeLia.CanViz.Server;
using CaldeLia.CanViz.Server.Modules;
using CaldeLia.Core.Logs;
using Microsoft.CSharp;
using Xunit;

namespace CaldeLia.CanViz.Tests {

    /// <summary>
    /// runs the service as its console host does, with profiles, an old log file and a plug-in beside it
    /// </summary>
    public class ServerFixture : IDisposable {
        public readonly string Directory = AppDomain.CurrentDomain.BaseDirectory;
        public readonly string User32Log;
        public readonly string Foreground;
        public readonly ConcurrentQueue<string> Log = new ConcurrentQueue<string>();
        public readonly CanvizContext Context;
        private readonly TestService service = new TestService();

        private class TestService : CanVizService {
            public void Begin() => OnStart(new string[0]);

            public void End() => OnStop();
        }

        public ServerFixture() {
            // Both files are deleted and the variables set before Begin starts the service, so
            // line counts start at zero for this run.
            User32Log = Path.Combine(Directory, "user32.log");
            Foreground = Path.Combine(Directory, "foreground.txt");
            File.Delete(User32Log);
            File.Delete(Foreground);
            Environment.SetEnvironmentVariable("USER32_LOG", User32Log);
            Environment.SetEnvironmentVariable("USER32_FOREGROUND", Foreground);

            // sleeper.json matches the sleep process used in ServerTests, and other.json names no
            // process. broken.json is cut short, so loading it fails and is logged.
            string profiles = System.IO.Directory.CreateDirectory(Path.Combine(Directory, "Profiles")).FullName;
            File.WriteAllText(Path.Combine(profiles, "sleeper.json"), "{ \"Name\": \"Sleeper\", \"Process\": \"sleep\", \"Input\": 1, \"Gestures\": [ { \"Gesture\": 1, \"Action\": 0, \"Command\": \"keyboard.keypress(LCONTROL+DOWN)\" } ], \"Actions\": [ { \"Name\": \"Save\", \"Command\": \"keyboard.keypress(F2)\", \"Image\": \"Profiles/save.png\" } ] }");
            File.WriteAllText(Path.Combine(profiles, "other.json"), "{ \"Name\": \"Other\", \"Executable\": \"/usr/bin/other\" }");
            File.WriteAllText(Path.Combine(profiles, "broken.json"), "{ \"Name\": ");
            File.WriteAllBytes(Path.Combine(profiles, "save.png"), new byte[] { 0x89, 0x50, 0x4E, 0x47 });

            string logs = System.IO.Directory.CreateDirectory(Path.Combine(Directory, "Logs")).FullName;
            File.WriteAllText(Path.Combine(logs, "old.log"), "");
            // Eight days back is past the seven-day limit of LogFileCleaner, so the file is
            // expected to be gone after start.
            File.SetLastWriteTime(Path.Combine(logs, "old.log"), DateTime.Now.AddDays(-8));

            string modules = System.IO.Directory.CreateDirectory(Path.Combine(Directory, "Modules")).FullName;
            // The plug-in's only constructor takes a ModuleManager. ModuleScanner passes the
            // context there when the context is an instance of that type. The start message then
            // proves the plug-in was loaded and started.
            CompilerResults plugin = new CSharpCodeProvider().CompileAssemblyFromSource(new CompilerParameters(new[] { typeof(Logger).Assembly.Location }, Path.Combine(modules, "Plugin.dll")),
                "public class PluginModule : CaldeLia.Modules.IRunnableModule { public PluginModule(CaldeLia.Modules.ModuleManager<CaldeLia.Modules.ModuleInformation> context) { } "
                + "public void Start() { CaldeLia.Core.Logs.Logger.Info(this, \"plug-in started\"); } public void Stop() { } }");
            // Fails here with the compiler errors rather than later with a missing log entry.
            Assert.Empty(plugin.Errors);

            // Subscribed before Begin so entries written during start-up are captured too.
            Logger.Message += (level, sender, message, details) => Log.Enqueue($"{level} {message} {details}");
            service.Begin();
            // The context is read from the private field named context. Renaming that field breaks
            // every server test.
            Context = (CanvizContext)typeof(CanVizService).GetField("context", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(service);
        }

        /// <summary>
        /// gets the number of lines the user32 stand-in wrote
        /// </summary>
        public int User32Mark() => File.Exists(User32Log) ? File.ReadAllLines(User32Log).Length : 0;

        /// <summary>
        /// waits for the user32 stand-in to write count lines after the mark
        /// </summary>
        public string[] User32Lines(int mark, int count) {
            string[] lines = new string[0];
            // Polls up to 100 times at 50 ms, about 5 seconds. On timeout it returns the lines
            // seen so far, and the caller's comparison fails.
            for(int tries = 0; tries < 100 && lines.Length < count; ++tries) {
                Thread.Sleep(50);
                lines = File.ReadAllLines(User32Log).Skip(mark).ToArray();
            }
            return lines;
        }

        /// <summary>
        /// waits for a log entry containing the text
        /// </summary>
        public bool Logged(string text) => SpinWait.SpinUntil(() => Log.Any(l => l.Contains(text)), 5000);

        public void Dispose() {
            service.End();
        }
    }

    /// <summary>
    /// All test classes in this collection share one fixture and one running service. xunit runs
    /// them one after another, which the fixed port and the shared files need.
    /// </summary>
    [CollectionDefinition("server")]
    public class ServerCollection : ICollectionFixture<ServerFixture> {
    }

    /// <summary>
    /// a device connected to the server
    /// </summary>
    public class Device : IDisposable {
        public readonly BlockingCollection<IInputPacket> Packets = new BlockingCollection<IInputPacket>();
        /// <summary>
        /// The connection opens when the Device is constructed, so the service must already listen
        /// on port 34155.
        /// </summary>
        private readonly PacketClient client = new PacketClient(new TcpClient("127.0.0.1", 34155));

        public Device() {
            // Attached before Start so no packet received early is lost.
            client.PacketReceived += Packets.Add;
            client.Start();
        }

        public void Send(params IInputPacket[] packets) {
            foreach(IInputPacket packet in packets)
                client.SendPacket(packet);
        }

        /// <summary>
        /// gets the next packet of a type, skipping others
        /// </summary>
        public T Next<T>(int timeout = 10000) where T : class, IInputPacket {
            // The timeout applies to each take, and packets of other types are discarded, so a
            // later Next cannot see them.
            while(Packets.TryTake(out IInputPacket packet, timeout))
                if(packet is T typed)
                    return typed;
            return null;
        }

        public void Dispose() {
            client.Stop();
        }
    }
}
