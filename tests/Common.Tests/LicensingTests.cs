using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using JS.Common.Core.Licensing;
using SELVEREN.Common;
using Xunit;

namespace Common.Tests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts and disposes its own license
    /// server on its own port.
    /// </summary>
    public class LicensingTests : IDisposable
    {
        private const string RegistrationNumber = "REG-1";

        private readonly LicenseServer.LicenseServer _server;
        /// <summary>
        /// Loopback on a port picked at construction time, so parallel test classes do not collide
        /// on a fixed port.
        /// </summary>
        private readonly string _serverUrl = $"http://127.0.0.1:{FreePort()}/";
        private readonly TestLicenseProvider _provider = new TestLicenseProvider();

        public LicensingTests()
        {
            _server = new LicenseServer.LicenseServer(_serverUrl);
            _server.Start();
        }

        public void Dispose()
        {
            _server.Dispose();
        }

        /// <summary>
        /// Port 0 makes the OS choose an unused port; the listener is stopped at once so the port
        /// is free again for the caller. Another process can still take it before the caller binds.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// A url with nothing listening on it gives the unreachable-server cases.
        /// </summary>
        private LicenseManager<TestLicense> CreateManager(string url = null)
        {
            var logger = new DebugLogger();
            // The refusing provider fails every unlock-code check, so no call in these tests can
            // end with a valid license.
            return new LicenseManager<TestLicense>(new LicenseService(url ?? _serverUrl, logger), _provider, new RefusingRegistrationProvider(), logger);
        }

        [Fact]
        public async Task ActivateIsRefused()
        {
            var manager = CreateManager();
            var loaded = false;
            manager.LicenseLoaded += (sender, e) => loaded = true;

            var license = await manager.Activate("KEY-1");

            Assert.Contains("not_activated", license.Errors.Keys);
            Assert.Contains("unlockcode_invalid", license.Errors.Keys);
            Assert.Equal("KEY-1", license.SoftwareKey);
            Assert.Equal(RegistrationNumber, license.RegistrationNumber);
            Assert.False(manager.IsValid);
            // LicenseLoaded must not be raised for a refused license.
            Assert.False(loaded);
            // A refused activation must not be persisted.
            Assert.Null(_provider.Saved);
        }

        [Fact]
        public async Task ActivateWithTheServerUnreachableReportsTheDeviceOffline()
        {
            // A second free port that the server never binds, so the connection fails instead of
            // being refused by the server.
            var license = await CreateManager($"http://127.0.0.1:{FreePort()}/").Activate("KEY-1");

            Assert.Contains("network_error", license.Errors.Keys);
            Assert.Contains("device_offline", license.Errors.Keys);
        }

        [Fact]
        public async Task ValidateOfAStoredLicenseIsRefused()
        {
            // Validate starts from the stored license, so one has to exist before the manager is
            // created.
            _provider.Stored = new TestLicense { SoftwareKey = "KEY-1", RegistrationNumber = RegistrationNumber, UnlockCode = "CODE" };
            var manager = CreateManager();

            var license = await manager.Validate();

            Assert.Contains("not_activated", license.Errors.Keys);
            Assert.Contains("unlockcode_invalid", license.Errors.Keys);
            Assert.False(manager.IsValid);
            Assert.Null(_provider.Saved);
        }

        [Fact]
        public async Task DeactivateIsRefusedAndKeepsTheStoredLicense()
        {
            var license = await CreateManager().Deactivate("KEY-1");

            Assert.Contains("not_activated", license.Errors.Keys);
            Assert.Equal("KEY-1", license.SoftwareKey);
            // A refused deactivation must leave the stored license in place.
            Assert.False(_provider.Deleted);
        }

        [Fact]
        public void ActivateOfflineWithARefusedCodeSavesNothingAndGivesNoAttributes()
        {
            var manager = CreateManager();

            // Offline activation reports a refused code by throwing rather than by filling Errors.
            Assert.Throws<InvalidOperationException>(() => manager.ActivateOffline("KEY-1", "CODE"));

            Assert.Null(_provider.Saved);
            Assert.False(manager.IsValid);
            Assert.False(manager.HasAttribute("offline"));
            Assert.Null(manager.GetAttribute("offline"));
            Assert.Empty(manager.GetAttributes());
        }

        [Fact]
        public async Task RegisterIsRefused()
        {
            var manager = CreateManager();

            var data = await manager.Register(new RegistrationData { SoftwareKey = "KEY-1", Email = "a@example.com" });

            Assert.False(data.IsRegistered);
            Assert.Equal("a@example.com", data.Email);
            Assert.Contains("not_registered", data.Errors.Keys);
            Assert.False(manager.IsRegistered);
        }

        [Fact]
        public async Task RegisterWithTheServerUnreachableReportsANetworkError()
        {
            var data = await CreateManager($"http://127.0.0.1:{FreePort()}/").Register(new RegistrationData { SoftwareKey = "KEY-1" });

            Assert.Contains("network_error", data.Errors.Keys);
            Assert.False(data.IsRegistered);
        }

        /// <summary>
        /// Errors starts as an empty dictionary, not null, so the assertions can read its Keys.
        /// </summary>
        private sealed class TestLicense : ILicense
        {
            public int ActivationCount { get; set; }
            public Dictionary<string, LicenseAttribute> Attributes { get; set; }
            public List<LicenseDevice> Devices { get; set; }
            public Dictionary<string, string> Errors { get; set; } = new Dictionary<string, string>();
            public DateTime? ExpirationDate { get; set; }
            public bool Registered { get; set; }
            public string RegistrationNumber { get; set; }
            public string SoftwareKey { get; set; }
            public string UnlockCode { get; set; }
        }

        /// <summary>
        /// Records what the manager saved or deleted. Saved stays null and Deleted stays false
        /// unless the manager calls them. Stored is null unless a test sets it.
        /// </summary>
        private sealed class TestLicenseProvider : ILicenseProvider<TestLicense>
        {
            public TestLicense Stored { get; set; }
            public TestLicense Saved { get; private set; }
            public bool Deleted { get; private set; }

            public void DeleteStoredLicense() => Deleted = true;

            public TestLicense GetStoredLicense() => Stored;

            public void SaveLicense(TestLicense license) => Saved = license;
        }

        /// <summary>
        /// Accepts no unlock code.
        /// </summary>
        private sealed class RefusingRegistrationProvider : IRegistrationProvider
        {
            /// <summary>
            /// The same constant that ActivateIsRefused expects back on the license.
            /// </summary>
            public string GetRegistrationNumber() => RegistrationNumber;

            public string GetMachineId() => "MACHINE-1";

            public bool IsUnlockCodeValid(ILicense license) => false;
        }
    }
}
