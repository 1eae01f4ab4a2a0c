/*
 * Tests the bootstrapper's models and view models against a BurnEngine whose Application is never
 * set, so Detect, Plan and Apply only add entries to its Calls list and no callbacks come back on
 * their own. Assertions on that list show what the application asked of the engine, and direct
 * calls through Burn stand in for the engine's answers. xUnit builds a fresh instance for each
 * test, so every test gets its own engine, dispatcher and Install launch. Start can be called
 * again to launch with another action; it replaces the bootstrapper and main view model but keeps
 * the engine, so Calls gathers entries from both launches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Threading;
using BootstrapperApplication.Enums;
using BootstrapperApplication.Models;
using BootstrapperApplication.Utilities;
using BootstrapperApplication.ViewModels;
using Burn;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Xunit;
using Bootstrapper = BootstrapperApplication.Bootstrapper;

namespace BootstrapperApplication.Tests
{
    /// <summary>
    /// Each test creates the application as the host does, with the Burn stand-in's engine left
    /// unattached, and makes Burn's callbacks itself.
    /// </summary>
    public class BootstrapperTests
    {
        /// <summary>
        /// 0x80070642 wraps Win32 code 0x642, which is 1602; the apply test expects this failure to
        /// show up as FinalResult 1602.
        /// </summary>
        private const int UserExit = unchecked((int)0x80070642);

        /// <summary>
        /// Built as not installed, and Run is never called, so no engine thread consumes work.
        /// </summary>
        private readonly BurnEngine _engine = new BurnEngine(AppDomain.CurrentDomain.BaseDirectory, false);
        private Dispatcher _dispatcher;
        private Bootstrapper _bootstrapper;
        private MainWindowViewModel _main;

        public BootstrapperTests()
        {
            // Run would take the UI thread's dispatcher; this one only queues, as no loop runs it.
            Thread thread = new Thread(() => this._dispatcher = Dispatcher.CurrentDispatcher);
            // Join makes sure _dispatcher is assigned before Start reads it; the thread then ends,
            // leaving a dispatcher whose loop never runs.
            thread.Start();
            thread.Join();
            this.Start(LaunchAction.Install);
        }

        /// <summary>
        /// Typed as the interface so each test reaches the bootstrapper through the same surface
        /// the engine calls.
        /// </summary>
        private IBootstrapperApplication Burn
        {
            get { return _bootstrapper; }
        }

        /// <summary>
        /// Single throws when the id is missing or appears twice, which fails the test at once.
        /// </summary>
        private PackageInfo Package(string id)
        {
            return _main.Model.BundleInfo.Packages.Single(p => p.Id == id);
        }

        private void Start(LaunchAction action)
        {
            Command command = Program.CreateCommand(action);
            _bootstrapper = (Bootstrapper)new BootstrapperApplicationFactory().Create(_engine, ref command);
            // The Dispatcher property is set by name through reflection; if no such property
            // exists, GetProperty gives null and this line throws in every test.
            typeof(Bootstrapper).GetProperty("Dispatcher").SetValue(_bootstrapper, _dispatcher);
            _main = new MainWindowViewModel(new BootstrapperApplicationModel(_bootstrapper));
        }

        /// <summary>
        /// The list fills as events arrive after the call, so subscribe before the action under
        /// test; the handler is never removed.
        /// </summary>
        private static List<string> Changes(System.ComponentModel.INotifyPropertyChanged source)
        {
            List<string> changes = new List<string>();
            source.PropertyChanged += (sender, e) => changes.Add(e.PropertyName);
            return changes;
        }

        [Fact]
        public void StartCreatesTheBootstrapperWithLocalizedStrings()
        {
            Assert.IsType<Bootstrapper>(_bootstrapper);
            Assert.Equal(LaunchAction.Install, _bootstrapper.Command.Action);
            Assert.Equal("Cancel", Bootstrapper.GetLocString("CancelButtonLoc"));
        }

        [Fact]
        public void BundleDataIsReadFromTheApplicationData()
        {
            BundleInfo bundle = _main.Model.BundleInfo;

            Assert.Equal("Audio Driver Suite", bundle.BundleAttributes.DisplayName);
            // Package order follows the order of WixPackageProperties elements in the data file.
            Assert.Equal(new[] { "Driver", "Control" }, bundle.Packages.Select(p => p.Id));
            Assert.Equal("VersionNT64", this.Package("Driver").InstallCondition);
            Assert.False(this.Package("Driver").ContainsFeatures);
            Assert.Equal(new[] { "Mixer", "Effects" }, this.Package("Control").Features.Select(f => f.Id));
            Assert.Equal("Sound effects", bundle.Features[1].Title);
        }

        [Fact]
        public void DetectGivesStatesThenTheFirstScreen()
        {
            this.Burn.OnDetectBegin(true, 2);
            Assert.Equal(BurnInstallationState.Present, _main.BurnInstallationState);
            this.Burn.OnDetectMsiFeature("Control", "Effects", FeatureState.Absent);
            this.Burn.OnDetectPackageComplete("Control", 0, PackageState.Present);
            Assert.Equal(PackageState.Present, this.Package("Control").CurrentState);
            Assert.Equal(RequestState.Present, this.Package("Control").FutureState);
            Assert.Equal(FeatureState.Absent, this.Package("Control").Features[1].FutureState);

            // A present bundle gets the maintenance screen, and nothing is planned yet.
            this.Burn.OnDetectComplete(0);
            Assert.DoesNotContain(_engine.Calls, c => c.StartsWith("Plan"));

            // A second detect on the same bootstrapper, now reporting the bundle absent, shows the
            // state being recomputed rather than kept.
            this.Burn.OnDetectBegin(false, 2);
            this.Burn.OnDetectPackageComplete("Driver", 0, PackageState.Absent);
            Assert.Equal(BurnInstallationState.NotPresent, _main.BurnInstallationState);
            Assert.Equal(RequestState.Absent, this.Package("Driver").FutureState);

            // An absent bundle goes straight to Install mode and plans it with no user choice, as
            // the Plan Install entry shows.
            this.Burn.OnDetectComplete(0);
            Assert.Equal(InstallationMode.Install, _main.InstallationMode);
            Assert.Contains("Plan Install", _engine.Calls);
        }

        [Fact]
        public void ModifyLaunchShowsTheModifyScreenWithoutPlanning()
        {
            // The constructor's Install launch made no Plan call either, so the DoesNotContain
            // check below is not affected by the shared Calls list.
            this.Start(LaunchAction.Modify);
            this.Burn.OnDetectBegin(false, 2);
            this.Burn.OnDetectComplete(0);

            Assert.Equal(InstallationMode.Undefined, _main.InstallationMode);
            Assert.DoesNotContain(_engine.Calls, c => c.StartsWith("Plan"));
        }

        [Fact]
        public void RepairPlansTheChosenStates()
        {
            MaintenanceViewModel maintenance = new MaintenanceViewModel(_main);
            List<string> changes = Changes(maintenance);
            Assert.False(maintenance.RepairEnabled);

            this.Burn.OnDetectBegin(true, 2);
            Assert.True(maintenance.RepairEnabled);
            Assert.Contains("RepairEnabled", changes);

            // Repair plans at once: Calls ends with Plan Repair.
            maintenance.RepairCommand.Execute(null);
            Assert.Equal(InstallationMode.Repair, _main.InstallationMode);
            Assert.Equal("Plan Repair", _engine.Calls.Last());

            this.Package("Driver").FutureState = RequestState.Absent;
            this.Package("Control").Features[0].FutureState = FeatureState.Local;
            RequestState packageState = RequestState.Repair;
            FeatureState featureState = FeatureState.Absent;
            // The engine proposes Repair and Absent, but the values the user set on the models
            // come back instead: Absent for Driver and Local for Mixer.
            this.Burn.OnPlanPackageBegin("Driver", ref packageState);
            this.Burn.OnPlanMsiFeature("Control", "Mixer", ref featureState);
            Assert.Equal(RequestState.Absent, packageState);
            Assert.Equal(FeatureState.Local, featureState);
        }

        [Fact]
        public void UninstallPlansAndKeepsThePreferencesChoice()
        {
            MaintenanceViewModel maintenance = new MaintenanceViewModel(_main);
            this.Burn.OnDetectBegin(true, 2);
            Assert.False(maintenance.DeletePreferences);

            maintenance.DeletePreferences = true;
            // Each change to DeletePreferences writes "1" or "0" to the engine's DELETEPREFERENCES
            // string variable.
            Assert.Equal("1", _bootstrapper.Engine.StringVariables["DELETEPREFERENCES"]);
            maintenance.DeletePreferences = false;
            Assert.Equal("0", _bootstrapper.Engine.StringVariables["DELETEPREFERENCES"]);

            maintenance.UninstallCommand.Execute(null);
            Assert.Equal(InstallationMode.Uninstall, _main.InstallationMode);
            Assert.Equal("Plan Uninstall", _engine.Calls.Last());

            RequestState state = RequestState.Absent;
            // The two calls differ only in VersionNT64, the Driver's InstallCondition checked
            // above, so CurrentState follows that variable: Absent while it is unset, Present once
            // it is "1".
            this.Burn.OnPlanPackageBegin("Driver", ref state);
            Assert.Equal(PackageState.Absent, this.Package("Driver").CurrentState);
            _bootstrapper.Engine.StringVariables["VersionNT64"] = "1";
            this.Burn.OnPlanPackageBegin("Driver", ref state);
            Assert.Equal(PackageState.Present, this.Package("Driver").CurrentState);
        }

        [Fact]
        public void ModifyChoosesRepairOrUninstallByTheChosenFeatures()
        {
            ModifyViewModel modify = new ModifyViewModel(_main);
            this.Burn.OnDetectBegin(true, 2);
            this.Package("Control").FutureState = RequestState.Present;
            Assert.True(modify.RepairEnabled);
            Assert.False(modify.UninstallEnabled);

            List<string> changes = Changes(modify);
            // Turning every Control feature Absent changes the package's FutureState to Absent,
            // and with it Repair gives way to Uninstall.
            foreach (FeatureInfo feature in this.Package("Control").Features)
            {
                feature.FutureState = FeatureState.Absent;
            }

            Assert.Equal(RequestState.Absent, this.Package("Control").FutureState);
            Assert.False(modify.RepairEnabled);
            Assert.True(modify.UninstallEnabled);
            Assert.Contains("RepairEnabled", changes);
            Assert.Contains("UninstallEnabled", changes);
        }

        [Fact]
        public void CancelEndsTheWizardOnlyWithNoPlanInFlight()
        {
            // While a plan is in flight, Canceled does not shut the dispatcher down; once
            // OnPlanComplete arrives, setting it again does, with FinalResult 1602.
            _main.PlanAction(LaunchAction.Repair);
            _main.Canceled = true;
            Assert.False(_dispatcher.HasShutdownStarted);

            this.Burn.OnPlanComplete(0);
            _main.Canceled = true;
            Assert.True(_dispatcher.HasShutdownStarted);
            Assert.Equal(1602, _main.Model.FinalResult);
        }

        [Fact]
        public void ApplyMovesProgressThenKeepsTheResult()
        {
            this.Burn.OnApplyBegin();
            Assert.Equal(BurnInstallationState.Applying, _main.BurnInstallationState);
            // The third argument is the overall percentage, so Progress becomes 40 rather than the
            // package's 50.
            this.Burn.OnExecuteProgress("Control", 50, 40);
            Assert.Equal(40, _main.ProgressViewModel.Progress);

            _main.InstallationMode = InstallationMode.Uninstall;
            // Title and Subtitle follow the mode as soon as it changes.
            Assert.Equal("Uninstalling", _main.ProgressViewModel.Title);
            Assert.Equal("Please wait while setup removes the software.", _main.ProgressViewModel.Subtitle);

            this.Burn.OnApplyComplete(0, ApplyRestart.RestartRequired);
            Assert.Equal(BurnInstallationState.Applied, _main.BurnInstallationState);
            Assert.True(_main.RestartRequired);
            Assert.Equal(InstallationMode.Uninstall, _main.InstallationMode);

            // A user exit clears RestartRequired, switches the mode to Cancel and records 1602,
            // even though the previous apply had succeeded.
            this.Burn.OnApplyComplete(UserExit, ApplyRestart.None);
            Assert.Equal(BurnInstallationState.Failed, _main.BurnInstallationState);
            Assert.False(_main.RestartRequired);
            Assert.Equal(InstallationMode.Cancel, _main.InstallationMode);
            Assert.Equal(1602, _main.Model.FinalResult);

            _main.UACRefused = true;
            // 0x80070005 is the access-denied HRESULT; with UACRefused set, the mode becomes
            // UACRefused and FinalResult keeps the raw HRESULT instead of 1602.
            this.Burn.OnApplyComplete(unchecked((int)0x80070005), ApplyRestart.None);
            Assert.Equal(InstallationMode.UACRefused, _main.InstallationMode);
            Assert.Equal(unchecked((int)0x80070005), _main.Model.FinalResult);
        }

        [Fact]
        public void FinishTextsFollowTheModeAndTheRestart()
        {
            _main.InstallationMode = InstallationMode.Install;
            this.Burn.OnApplyComplete(0, ApplyRestart.RestartRequired);
            // The view model is created after apply completes, yet its texts are read again after
            // the mode changes below, showing they are computed on each read.
            FinishViewModel finish = new FinishViewModel(_main);

            // The restart-complete title is formatted with the bundle's DisplayName, read from the
            // data file.
            Assert.Equal(string.Format(Bootstrapper.GetLocString("InstallRestartCompleteLoc"), "Audio Driver Suite"), finish.Title);
            Assert.Equal(Bootstrapper.GetLocString("RestartOption2Loc"), finish.CloseButton);

            _main.InstallationMode = InstallationMode.Cancel;
            Assert.Equal(Bootstrapper.GetLocString("CancelCompleteLoc"), finish.Title);
            Assert.Equal("", finish.Subtitle);
        }

        [Fact]
        public void ErrorTextsFollowTheMode()
        {
            _main.InstallationMode = InstallationMode.UACRefused;
            ErrorViewModel error = new ErrorViewModel(_main);
            Assert.Equal(Bootstrapper.GetLocString("UACRefusedLoc"), error.Title);
            Assert.Equal(Bootstrapper.GetLocString("UACRefusedExitLoc"), error.CloseButton);
            Assert.Equal(Bootstrapper.GetLocString("RestartOption1Loc"), error.RestartButton);

            _main.InstallationMode = InstallationMode.Install;
            // The install-failure subtitle is formatted with the bundle's DisplayName, read from
            // the data file.
            Assert.Equal(string.Format(Bootstrapper.GetLocString("InstallFailLoc"), "Audio Driver Suite"), error.Subtitle);
        }
    }
}
