using System;
using System.Collections.Generic;
using System.IO;
using CaldeLia.Core.Helpers;
using CaldeLia.Core.Logs;
using CaldeLia.Japi.Json;
using CaldeLia.Modules;

namespace CaldeLia.CanViz.Server.Profiles {

    /// <summary>
    /// module managing profiles
    /// </summary>
    public class ProfileModule : IRunnableModule {
        private readonly object profilelock = new object();
        private readonly Dictionary<string, ApplicationProfile> profilesbyname = new Dictionary<string, ApplicationProfile>();
        private readonly Dictionary<string, ApplicationProfile> profilesbyexecutable = new Dictionary<string, ApplicationProfile>();
        private readonly Dictionary<string, ApplicationProfile> profilesbyprocess = new Dictionary<string, ApplicationProfile>();

        /// <summary>
        /// gets all profiles
        /// </summary>
        public IEnumerable<ApplicationProfile> Profiles {
            get {
                lock(profilelock)
                    foreach(ApplicationProfile profile in profilesbyname.Values)
                        yield return profile;
            }
        }

        /// <summary>
        /// gets a profile by its name
        /// </summary>
        /// <param name="name">name of the profile</param>
        /// <returns>profile or null if no profile with given name exists</returns>
        public ApplicationProfile GetProfileByName(string name) {
            ApplicationProfile profile;
            profilesbyname.TryGetValue(name, out profile);
            return profile;
        }

        /// <summary>
        /// gets a profile by its executable file
        /// </summary>
        /// <param name="executable">executable name to look for</param>
        /// <returns>profile or null if no profile is assigned to the executable</returns>
        public ApplicationProfile GetProfileByExecutable(string executable) {
            ApplicationProfile profile;
            profilesbyexecutable.TryGetValue(executable, out profile);
            return profile;
        }

        /// <summary>
        /// gets a profile
        /// </summary>
        /// <param name="process">name of the process</param>
        /// <returns>profile or null if there was no profile for the given process</returns>
        public ApplicationProfile GetProfileByProcess(string process) {
            ApplicationProfile profile;
            profilesbyprocess.TryGetValue(process, out profile);
            return profile;
        }

        /// <summary>
        /// gets whether a profile assigned to an executable exists
        /// </summary>
        /// <param name="executable">path of the application file to check</param>
        /// <returns>true if there is a profile for the given executable</returns>
        public bool ContainsExecutable(string executable) {
            lock(profilelock)
                return profilesbyexecutable.ContainsKey(executable);
        }

        /// <summary>
        /// adds a profile
        /// </summary>
        /// <param name="profile">profile to add</param>
        public void AddProfile(ApplicationProfile profile) {
            if(string.IsNullOrEmpty(profile.Name))
                throw new Exception("Profile has no name");

            lock(profilelock) {
                profilesbyname[profile.Name] = profile;

                if(!string.IsNullOrEmpty(profile.Executable))
                    profilesbyexecutable[profile.Executable] = profile;
                if(!string.IsNullOrEmpty(profile.Process))
                    profilesbyprocess[profile.Process] = profile;
            }
        }

        /// <summary>
        /// removes a profile from the module
        /// </summary>
        /// <param name="profile">profile to remove</param>
        public void RemoveProfile(ApplicationProfile profile) {
            lock(profilelock) {
                profilesbyname.Remove(profile.Name);
                if(!string.IsNullOrEmpty(profile.Executable))
                    profilesbyexecutable.Remove(profile.Executable);
                if(!string.IsNullOrEmpty(profile.Process))
                    profilesbyprocess.Remove(profile.Process);
            }
        }

        private void LoadProfile(string filename) {
            using(FileStream stream = File.OpenRead(filename)) {
                ApplicationProfile profile = JSON.Read<ApplicationProfile>(stream, false);
                AddProfile(profile);
            }
        }

        private void LoadProfiles() {
            string profiledir = Path.Combine(PathExtensions.GetApplicationDirectory(), "Profiles");
            if(!Directory.Exists(profiledir))
                return;

            foreach(string filename in Directory.GetFiles(profiledir, "*.json")) {
                try {
                    LoadProfile(filename);
                }
                catch(Exception ex) {
                    Logger.Error(this, $"Unable to load profile '{filename}'", ex);
                }
            }
        }

        /// <summary>
        /// called when module starts
        /// </summary>
        void IRunnableModule.Start() {
            LoadProfiles();
        }

        /// <summary>
        /// called when module stops
        /// </summary>
        void IRunnableModule.Stop() {
            lock(profilelock) {
                profilesbyname.Clear();
                profilesbyexecutable.Clear();
                profilesbyprocess.Clear();
            }
        }

    }
}
