// Stand-in for the host's plug-in API (the application a plug-in drives): the device software ships it, no registry serves it.
// The application counts as running while a process of its executable name runs; keys sent to it are recorded and printed.
namespace Zalbevan
{
    using System.Diagnostics;

    public enum ClientApplicationStatus
    {
        NotRunning,
        Running
    }

    public class ClientApplicationVersion
    {
        public String DisplayName { get; set; }

        public String Language { get; set; }
    }

    public abstract class ClientApplication : IDisposable
    {
        private readonly String executableName;
        private readonly Timer timer;
        private Boolean running;
        private Boolean seenOnce;

        protected ClientApplication(String executableName)
        {
            this.executableName = executableName;
            this.running = this.IsRunning();
            this.timer = new Timer(_ => this.Poll(), null, 500, 500);
        }

        public event EventHandler ApplicationStarted;

        public event EventHandler ApplicationStopped;

        // Told to the application by the host; null while the host finds no version installed.
        public ClientApplicationVersion LatestInstalledVersion { get; set; }

        internal List<KeyboardKey> SentKeys { get; } = new();

        public Boolean IsRunning()
        {
            var processes = Process.GetProcessesByName(this.executableName);
            Array.ForEach(processes, p => p.Dispose());
            return processes.Length > 0;
        }

        public ClientApplicationStatus GetApplicationStatus() => this.IsRunning() ? ClientApplicationStatus.Running : ClientApplicationStatus.NotRunning;

        // Bringing a window to the front needs a desktop, which this machine doesn't have.
        public void Activate()
        {
        }

        public void SendKeyboardShortcut(KeyboardKey key)
        {
            lock (this.SentKeys)
            {
                this.SentKeys.Add(key);
            }

            Console.WriteLine($"[keyboard] {this.executableName}: {key}");
        }

        public void SendKeyboardShortcut(VirtualKeyCode virtualKeyCode, ModifierKey modifierKey) =>
            this.SendKeyboardShortcut(new KeyboardKey(virtualKeyCode, modifierKey));

        public void Dispose() => this.timer.Dispose();

        // A process counts as started once it is seen at two polls in a row, so that it has had time to start up.
        private void Poll()
        {
            if (!Monitor.TryEnter(this.timer))
            {
                return;
            }

            try
            {
                var now = this.IsRunning();
                if (now && !this.running && this.seenOnce)
                {
                    this.running = true;
                    this.ApplicationStarted?.Invoke(this, EventArgs.Empty);
                }
                else if (!now && this.running)
                {
                    this.running = false;
                    this.ApplicationStopped?.Invoke(this, EventArgs.Empty);
                }

                this.seenOnce = now;
            }
            catch (Exception e)
            {
                Tracer.Error(e, "The plug-in failed on a start or stop of " + this.executableName);
            }
            finally
            {
                Monitor.Exit(this.timer);
            }
        }
    }

    public class AdobeClientApplication : ClientApplication
    {
        public AdobeClientApplication(String executableName) : base(executableName)
        {
        }
    }
}
