using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JS.Common.Caching;
using JS.Common.Core.Csv;
using JS.Common.Core.Licensing;
using SELVEREN.Common;
using SELVEREN.Common.Units;

namespace Example
{
    public static class Program
    {
        private static event EventHandler<AsyncEventArgs> Saving;

        public static async Task Main(string[] args)
        {
            Console.WriteLine($"10 {Unit.Feet.ToShortString()} = {Unit.Meter.Convert(10.0, Unit.Feet)} {Unit.Meter.ToShortString()}");
            Console.WriteLine($"1 {Unit.Meter.ToShortString()} = {Unit.Feet.Convert(1.0, Unit.Meter):0.###} {Unit.Feet.ToShortString()}");
            Console.WriteLine($"212 {Unit.Farenheit.ToShortString()} = {Unit.Celcius.Convert(212.0, Unit.Farenheit)} {Unit.Celcius.ToShortString()}");

            if (args.Length > 0)
            {
                Console.WriteLine("Header: " + string.Join(" | ", AsyncCsvImporter.ReadHeader(args[0], ",")));
                foreach (var record in AsyncCsvImporter.ReadRecords(args[0], ","))
                {
                    Console.WriteLine("Record: " + string.Join(" | ", record));
                }
            }

            var cache = new LruCache<double, string>(pounds => $"{Unit.Kilograms.Convert(pounds, Unit.Pounds):0.##} kg", 2);
            foreach (var pounds in new[] { 1.0, 2.0, 1.0, 3.0 })
            {
                Console.WriteLine($"Cache: {pounds} lb is {cache.Get(pounds)}");
            }
            Console.WriteLine($"Cache still holds 2 lb: {cache.TryGetValue(2.0, out _)}");

            Saving += (sender, e) => e.HandleAsync(async () =>
            {
                await Task.Delay(100);
                Console.WriteLine("Event: handler finished its work");
            });
            await Saving.InvokeAsync(null);
            Console.WriteLine("Event: raiser saw every handler finish");

            if (args.Length > 1)
            {
                var logger = new DebugLogger();
                var manager = new LicenseManager<ExampleLicense>(new LicenseService(args[1], logger), new MemoryLicenseProvider(), new ExampleRegistrationProvider(), logger);
                var license = await manager.Activate("EXAMPLE-KEY");
                Console.WriteLine($"Licence valid: {manager.IsValid}; errors: {string.Join(", ", license.Errors.Select(e => $"{e.Key} {e.Value}".Trim()))}");
            }
        }

        private sealed class ExampleLicense : ILicense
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

        private sealed class MemoryLicenseProvider : ILicenseProvider<ExampleLicense>
        {
            private ExampleLicense _stored;

            public void DeleteStoredLicense() => _stored = null;

            public ExampleLicense GetStoredLicense() => _stored;

            public void SaveLicense(ExampleLicense license) => _stored = license;
        }

        /// <summary>
        /// Names this machine and accepts no unlock code.
        /// </summary>
        private sealed class ExampleRegistrationProvider : IRegistrationProvider
        {
            public string GetRegistrationNumber() => Environment.MachineName;

            public string GetMachineId() => Environment.MachineName;

            public bool IsUnlockCodeValid(ILicense license) => false;
        }
    }
}
