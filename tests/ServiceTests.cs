/*
 * The service's start and stop under mono-service, and the updater that Service1 drives.
 */
using System;
using System.IO;
using Xunit;

namespace RDService.Tests
{
    /// <summary>
    /// Each test builds its own host and folder. The shared collection keeps them from overlapping
    /// with the RDServiceTests fixture's service on the same port.
    /// </summary>
    [Collection("service")]
    public class ServiceTests
    {
        [Fact]
        public void StartAndStopAreLogged()
        {
            using (ServiceHost host = new ServiceHost())
            {
                host.Start();
                host.Stop();
                string log = host.Log;
                // The log must show "Main Start" before the OnStart line, which carries version
                // 1.0.8.
                Assert.True(log.IndexOf("Main Start") < log.IndexOf("OnStart version $$ 1.0.8"));
                Assert.Contains("OnStop version $$ 1.0.8", log);
            }
        }

        [Fact]
        public void NewerBuildInTheUpdateFolderIsInstalledAtStart()
        {
            using (ServiceHost host = new ServiceHost())
            {
                // version.txt names 1.0.9, above the running 1.0.8. newbuild.txt is the payload
                // whose arrival in the service folder proves the install.
                Directory.CreateDirectory(Path.Combine(host.Dir, "update"));
                File.WriteAllText(Path.Combine(host.Dir, "update", "version.txt"), "1.0.9");
                File.WriteAllText(Path.Combine(host.Dir, "update", "newbuild.txt"), "build 1.0.9");
                host.Start();
                // Waits from the start of the log, since this host's folder holds no earlier run.
                string log = host.WaitForLog("auBackend_UpdateSuccessful...");
                Assert.True(log.IndexOf("Update is Available...") < log.IndexOf("Updater ReadyToBeInstalled..."));
                Assert.True(log.IndexOf("Updater ReadyToBeInstalled...") < log.IndexOf("Installing updated version..."));
                // The installed build's file is copied into the service folder with its content
                // unchanged.
                Assert.Equal("build 1.0.9", File.ReadAllText(Path.Combine(host.Dir, "newbuild.txt")));
            }
        }

        [Fact]
        public void WithNoNewerBuildTheCheckFindsNothingAndIsNotRepeatedWithinTenDays()
        {
            using (ServiceHost host = new ServiceHost())
            {
                Directory.CreateDirectory(Path.Combine(host.Dir, "update"));
                // A version equal to the running one must not count as an update.
                File.WriteAllText(Path.Combine(host.Dir, "update", "version.txt"), "1.0.8");
                host.Start();
                host.Stop();
                string log = host.Log;
                Assert.Contains("Checking for updates...after 10 Day", log);
                Assert.DoesNotContain("Update is Available...", log);

                host.Start();
                host.Stop();
                // Only the second run's lines are examined, by skipping the length of the first
                // run's log. That run must start without checking again, because a check ran
                // moments earlier in the same folder.
                string again = host.Log.Substring(log.Length);
                Assert.Contains("OnStart version $$ 1.0.8", again);
                Assert.DoesNotContain("Checking for updates", again);
            }
        }
    }
}
