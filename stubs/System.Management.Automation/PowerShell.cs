// Stand-in for PowerShell hosting: Invoke runs the added scripts in the pwsh tool (on PATH) and
// returns one PSObject per line of output; HadErrors is set when a script wrote to its error
// stream or pwsh failed. Like the real one it is disposable, and refuses to run once disposed.
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace System.Management.Automation
{
    public sealed class PowerShell : IDisposable
    {
        private readonly StringBuilder _script = new StringBuilder();
        private bool _disposed;

        private PowerShell()
        {
        }

        public bool HadErrors { get; private set; }

        public static PowerShell Create()
        {
            return new PowerShell();
        }

        public PowerShell AddScript(string script)
        {
            _script.AppendLine(script);
            return this;
        }

        public Collection<PSObject> Invoke()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException("PowerShell");
            }
            string scriptFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".ps1");
            File.WriteAllText(scriptFile, _script.ToString(), new UTF8Encoding(true));
            try
            {
                var startInfo = new ProcessStartInfo("pwsh",
                    "-NoLogo -NoProfile -NonInteractive -File \"" + scriptFile + "\"")
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    StandardOutputEncoding = Encoding.UTF8,
                    StandardErrorEncoding = Encoding.UTF8
                };
                var output = new Collection<PSObject>();
                using (Process process = Process.Start(startInfo))
                {
                    var errors = process.StandardError.ReadToEndAsync();
                    string line;
                    while ((line = process.StandardOutput.ReadLine()) != null)
                    {
                        // Each output line becomes a string PSObject, whereas the real Invoke
                        // returns the pipeline's objects with their own types and properties.
                        output.Add(new PSObject(line));
                    }
                    process.WaitForExit();
                    // A failing script only sets HadErrors here, and the lines already read are
                    // still returned; the real Invoke throws on a terminating error.
                    HadErrors = process.ExitCode != 0 || errors.Result.Length > 0;
                }
                return output;
            }
            finally
            {
                File.Delete(scriptFile);
            }
        }

        public void Dispose()
        {
            _disposed = true;
        }
    }

    public class PSObject
    {
        private readonly object _baseObject;

        public PSObject(object obj)
        {
            _baseObject = obj;
        }

        public override string ToString()
        {
            return _baseObject.ToString();
        }
    }
}
