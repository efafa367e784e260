using System.Collections.Generic;

namespace JS.Common.Csv
{
    /// <summary>
    /// Provides means for importing platform-agnostic CSV into a given store.
    /// </summary>
    public interface IPayloadImportable
    {
        /// <summary>
        /// Imports a CSV payload into a given data store.
        /// </summary>
        /// <param name="csvPayload">Csv to import.</param>
        IList<CsvPayloadImportError> ImportCsvPayload(CsvPayload csvPayload);
    }

    /// <summary>
    /// Represents a platform-agnostic CSV payload.
    /// Provides clear separation of data packaging, imports, and exports. 
    /// </summary>
    public interface IPayloadable
    {
        /// <summary>
        /// Retrieves the CSV payload intended to be exported. 
        /// </summary>
        /// <returns>The repesentation of the CSV payload.</returns>
        CsvPayload GetCsvPayload();
    }

    /// <summary>
    /// Holds a CSV's header and records as AsyncCsvImporter reads them.
    /// </summary>
    public class CsvPayload
    {
        public IEnumerable<string> Header { get; set; }

        public IEnumerable<IEnumerable<string>> Records { get; set; }
    }

    /// <summary>
    /// Describes a record that could not be imported.
    /// </summary>
    public class CsvPayloadImportError
    {
        public int RowNumber { get; set; }

        public string Message { get; set; }
    }

}
