// Stand-in for Burn, WiX v3's bundle engine, a native Windows program that cannot run here. It keeps
// the bundle's variables and answers Detect, Plan and Apply with the callbacks Burn makes, over the
// packages of BootstrapperApplicationData.xml, on an engine thread of its own; it installs nothing.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml.Linq;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Burn
{
    /// <summary>
    /// Each package is detected with one shared state taken from the installed flag, while Burn
    /// detects every package and feature on the machine, and this stub makes no related-bundle
    /// callbacks.
    /// </summary>
    public class BurnEngine : MarshalByRefObject, IBootstrapperEngine
    {
        private const int E_NOTFOUND = unchecked((int)0x80070490);
        private const int E_MOREDATA = unchecked((int)0x800700EA);

        private readonly bool _installed;
        private readonly PackageState _packageState;
        private readonly FeatureState _featureState;
        private readonly Dictionary<string, string[]> _features = new Dictionary<string, string[]>();
        private readonly Dictionary<string, ActionState> _plannedActions = new Dictionary<string, ActionState>();
        private readonly Dictionary<string, string> _strings = new Dictionary<string, string>();
        private readonly Dictionary<string, long> _numerics = new Dictionary<string, long>();
        private readonly Dictionary<string, long> _versions = new Dictionary<string, long>();
        private readonly BlockingCollection<Action> _work = new BlockingCollection<Action>();
        private int _exitCode;

        /// <summary>
        /// Reads the packages and their features from the bundle data in the given folder.
        /// </summary>
        public BurnEngine(string folder, bool installed)
        {
            XNamespace ns = "http://schemas.microsoft.com/wix/2010/BootstrapperApplicationData";
            XElement data = XElement.Load(Path.Combine(folder, "BootstrapperApplicationData.xml"));
            foreach (XElement package in data.Elements(ns + "WixPackageProperties"))
            {
                string id = (string)package.Attribute("Package");
                _features[id] = data.Elements(ns + "WixPackageFeatureInfo").Where(f => (string)f.Attribute("Package") == id).Select(f => (string)f.Attribute("Feature")).ToArray();
            }

            _installed = installed;
            _packageState = installed ? PackageState.Present : PackageState.Absent;
            _featureState = installed ? FeatureState.Local : FeatureState.Absent;
            this.Calls = new List<string>();
        }

        /// <summary>
        /// Gets the recorded calls: Detect, Plan, Apply and Quit.
        /// </summary>
        public List<string> Calls { get; private set; }

        /// <summary>
        /// Gets or sets the bootstrapper application that the callbacks go to; none, none are made.
        /// </summary>
        public IBootstrapperApplication Application { get; set; }

        /// <summary>
        /// Runs the engine thread's work until Quit, and returns Quit's code.
        /// </summary>
        public int Run()
        {
            foreach (Action work in _work.GetConsumingEnumerable())
            {
                work();
            }

            return _exitCode;
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }

        public void Detect(IntPtr hwndParent)
        {
            this.Record("Detect", this.DetectPackages);
        }

        public void Plan(LaunchAction action)
        {
            this.Record("Plan " + action, () => this.PlanPackages(action));
        }

        public void Apply(IntPtr hwndParent)
        {
            this.Record("Apply", this.ApplyPackages);
        }

        public void Quit(int dwExitCode)
        {
            this.Calls.Add("Quit " + dwExitCode);
            _exitCode = dwExitCode;
            _work.CompleteAdding();
        }

        public int GetVariableString(string wzVariable, IntPtr wzValue, ref int pcchValue)
        {
            string value;
            if (!_strings.TryGetValue(wzVariable, out value))
            {
                return E_NOTFOUND;
            }

            if (pcchValue <= value.Length)
            {
                pcchValue = value.Length + 1;
                return E_MOREDATA;
            }

            Marshal.Copy((value + "\0").ToCharArray(), 0, wzValue, value.Length + 1);
            pcchValue = value.Length;
            return 0;
        }

        public void SetVariableString(string wzVariable, IntPtr wzValue)
        {
            _strings[wzVariable] = Marshal.PtrToStringUni(wzValue);
        }

        public int GetVariableNumeric(string wzVariable, out long pllValue)
        {
            return _numerics.TryGetValue(wzVariable, out pllValue) ? 0 : E_NOTFOUND;
        }

        public void SetVariableNumeric(string wzVariable, long llValue)
        {
            _numerics[wzVariable] = llValue;
        }

        public int GetVariableVersion(string wzVariable, out long pqwValue)
        {
            return _versions.TryGetValue(wzVariable, out pqwValue) ? 0 : E_NOTFOUND;
        }

        public void SetVariableVersion(string wzVariable, long qwValue)
        {
            _versions[wzVariable] = qwValue;
        }

        /// <summary>
        /// True when the condition is empty or names a variable that is set and not "0"; Burn's
        /// condition grammar is not rebuilt.
        /// </summary>
        public void EvaluateCondition(string wzCondition, out bool pf)
        {
            if (string.IsNullOrEmpty(wzCondition))
            {
                pf = true;
                return;
            }

            string value;
            long number;
            if (_numerics.TryGetValue(wzCondition, out number) || _versions.TryGetValue(wzCondition, out number))
            {
                value = number.ToString();
            }
            else
            {
                _strings.TryGetValue(wzCondition, out value);
            }

            pf = value != null && value != "0";
        }

        public void Log(LogLevel level, string wzMessage)
        {
            // Messages go to the console here; Burn writes them to the bundle's log file.
            Console.WriteLine("[{0}] {1}", level, wzMessage);
        }

        public void GetPackageCount(out int pcPackages)
        {
            pcPackages = _features.Count;
        }

        /// <summary>
        /// FormatString returns 0 and writes nothing to wzOut or pcchOut in this stub, whereas Burn
        /// replaces the [Variable] references in wzIn and writes the formatted text out.
        /// </summary>
        public int FormatString(string wzIn, StringBuilder wzOut, ref int pcchOut) { return 0; }
        /// <summary>
        /// EscapeString likewise returns 0 with no output; Burn writes wzIn back with its condition
        /// and format characters escaped.
        /// </summary>
        public int EscapeString(string wzIn, StringBuilder wzOut, ref int pcchOut) { return 0; }
        public void SendEmbeddedError(int dwErrorCode, string wzMessage, int dwUIHint, out int pnResult) { pnResult = 0; }
        public void SendEmbeddedProgress(int dwProgressPercentage, int dwOverallProgressPercentage, out int pnResult) { pnResult = 0; }
        public void SetUpdate(string wzLocalSource, string wzDownloadSource, long qwValue, UpdateHashType hashType, byte[] rgbHash, int cbHash) { }
        public void SetLocalSource(string wzPackageOrContainerId, string wzPayloadId, string wzPath) { }
        public void SetDownloadSource(string wzPackageOrContainerId, string wzPayloadId, string wzUrl, string wzUser, string wzPassword) { }
        public void CloseSplashScreen() { }
        /// <summary>
        /// Elevate returns 0 without starting anything; Burn starts its elevated companion process
        /// here, which can raise a UAC prompt.
        /// </summary>
        public int Elevate(IntPtr hwndParent) { return 0; }
        public void LaunchApprovedExe(IntPtr hwndParent, string wzApprovedExeForElevationId, string wzArguments, int dwWaitForInputIdleTimeout) { }

        private void Record(string call, Action callbacks)
        {
            this.Calls.Add(call);
            Console.WriteLine("burn: " + call);
            if (this.Application != null)
            {
                _work.Add(callbacks);
            }
        }

        private void DetectPackages()
        {
            this.Application.OnDetectBegin(_installed, _features.Count);
            foreach (KeyValuePair<string, string[]> package in _features)
            {
                this.Application.OnDetectPackageBegin(package.Key);
                foreach (string feature in package.Value)
                {
                    this.Application.OnDetectMsiFeature(package.Key, feature, _featureState);
                }

                this.Application.OnDetectPackageComplete(package.Key, 0, _packageState);
            }

            this.Application.OnDetectComplete(0);
        }

        /// <summary>
        /// Requests each package and feature as the action implies, keeping what the application
        /// sets instead.
        /// </summary>
        private void PlanPackages(LaunchAction action)
        {
            _plannedActions.Clear();
            bool remove = (LaunchAction.Uninstall == action);
            this.Application.OnPlanBegin(_features.Count);
            foreach (KeyValuePair<string, string[]> package in _features)
            {
                RequestState requested = remove ? RequestState.Absent : (LaunchAction.Repair == action ? RequestState.Repair : RequestState.Present);
                this.Application.OnPlanPackageBegin(package.Key, ref requested);

                bool featuresChanged = false;
                foreach (string feature in package.Value)
                {
                    FeatureState state = remove ? FeatureState.Absent : FeatureState.Local;
                    this.Application.OnPlanMsiFeature(package.Key, feature, ref state);
                    featuresChanged |= (state != _featureState);
                }

                _plannedActions[package.Key] = this.ActionOf(requested, featuresChanged);
                this.Application.OnPlanPackageComplete(package.Key, 0, _packageState, requested, _plannedActions[package.Key], ActionState.None);
            }

            this.Application.OnPlanComplete(0);
        }

        /// <summary>
        /// Apply runs only the execute phase, one progress callback per package, with no cache
        /// callbacks such as OnCacheBegin, which Burn raises before executing.
        /// </summary>
        private void ApplyPackages()
        {
            this.Application.OnApplyBegin();
            string[] changed = _plannedActions.Where(p => ActionState.None != p.Value).Select(p => p.Key).ToArray();
            for (int i = 0; i < changed.Length; i++)
            {
                this.Application.OnExecutePackageBegin(changed[i], true);
                this.Application.OnExecuteProgress(changed[i], 100, 100 * (i + 1) / changed.Length);
                this.Application.OnExecutePackageComplete(changed[i], 0, ApplyRestart.None, 0);
            }

            this.Application.OnApplyComplete(0, ApplyRestart.None);
        }

        /// <summary>
        /// What the plan does to a package: install, uninstall, repair, modify its features, or nothing.
        /// </summary>
        private ActionState ActionOf(RequestState requested, bool featuresChanged)
        {
            if (RequestState.Repair == requested)
            {
                return ActionState.Repair;
            }

            if ((RequestState.Present == requested) != _installed)
            {
                return _installed ? ActionState.Uninstall : ActionState.Install;
            }

            return (_installed && featuresChanged) ? ActionState.Modify : ActionState.None;
        }
    }
}
