/*
 * Stand-in for wyDay's AutomaticUpdater, which no registry here serves: a small working updater
 * with just the members Service1 calls. Its update server is the folder "update" beside the
 * program, holding a newer build and its version in version.txt. A newer build is copied into
 * "update.staging" and from there over the program. LastCheckDate is kept in update.lastcheck.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace wyDay.Controls
{
    public enum UpdateType { Automatic }

    public enum UpdateStepOn { Nothing, UpdateAvailable, DownloadingUpdate, UpdateReadyToInstall, ExtractingUpdate }

    public delegate void BeforeHandler(object sender, EventArgs e);
    public delegate void FailHandler(object sender, EventArgs e);
    public delegate void SuccessHandler(object sender, EventArgs e);

    public class AutomaticUpdaterBackend
    {
        private readonly Assembly program;
        private readonly string programDir;

        public string GUID { get; set; }
        public UpdateType UpdateType { get; set; }
        public string ServiceName { get; set; }
        public DateTime LastCheckDate { get; private set; }
        public UpdateStepOn UpdateStepOn { get; private set; }
        public bool ClosingForInstall { get { return false; } }

        public event EventHandler UpdateAvailable;
        public event BeforeHandler BeforeDownloading;
        public event FailHandler DownloadingFailed;
        public event FailHandler ExtractingFailed;
        public event EventHandler ReadyToBeInstalled;
        public event SuccessHandler UpdateSuccessful;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public AutomaticUpdaterBackend()
        {
            program = Assembly.GetCallingAssembly();
            programDir = Path.GetDirectoryName(program.Location);
        }

        private string InProgram(string name)
        {
            return Path.Combine(programDir, name);
        }

        /// <summary>Reads the last check date and deletes a staging folder left from an earlier run.</summary>
        public void Initialize()
        {
            string lastCheck = InProgram("update.lastcheck");
            LastCheckDate = File.Exists(lastCheck) ? DateTime.Parse(File.ReadAllText(lastCheck).Trim()) : DateTime.MinValue;
            if (Directory.Exists(InProgram("update.staging")))
                Directory.Delete(InProgram("update.staging"), true);
        }

        public void AppLoaded()
        {
        }

        public void ForceCheckForUpdate()
        {
            LastCheckDate = DateTime.Now;
            File.WriteAllText(InProgram("update.lastcheck"), LastCheckDate.ToString("o"));

            string server = InProgram("update");
            string versionFile = Path.Combine(server, "version.txt");
            if (!File.Exists(versionFile) || new Version(File.ReadAllText(versionFile).Trim()) <= program.GetName().Version)
                return;

            UpdateStepOn = UpdateStepOn.UpdateAvailable;
            UpdateAvailable?.Invoke(this, EventArgs.Empty);
            UpdateStepOn = UpdateStepOn.DownloadingUpdate;
            BeforeDownloading?.Invoke(this, EventArgs.Empty);
            try
            {
                CopyFolder(server, InProgram("update.staging"));
            }
            catch (Exception)
            {
                UpdateStepOn = UpdateStepOn.Nothing;
                DownloadingFailed?.Invoke(this, EventArgs.Empty);
                return;
            }
            UpdateStepOn = UpdateStepOn.UpdateReadyToInstall;
            ReadyToBeInstalled?.Invoke(this, EventArgs.Empty);
        }

        public void InstallNow()
        {
            UpdateStepOn = UpdateStepOn.ExtractingUpdate;
            try
            {
                CopyFolder(InProgram("update.staging"), programDir);
            }
            catch (Exception)
            {
                UpdateStepOn = UpdateStepOn.Nothing;
                ExtractingFailed?.Invoke(this, EventArgs.Empty);
                return;
            }
            UpdateStepOn = UpdateStepOn.Nothing;
            UpdateSuccessful?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Copies every file but version.txt. A file in place is deleted first, so a running
        /// assembly keeps its old image while the new one takes its name.
        /// </summary>
        private static void CopyFolder(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
            {
                string target = Path.Combine(to, Path.GetFileName(file));
                if (Path.GetFileName(file) == "version.txt")
                    continue;
                if (File.Exists(target))
                    File.Delete(target);
                File.Copy(file, target);
            }
        }
    }
}
