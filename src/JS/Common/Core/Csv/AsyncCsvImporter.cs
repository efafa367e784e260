/*
 * Parses delimited text into records of string fields, from a file path or a stream, exposing each
 * record as a task and offering blocking wrappers over the async calls. ReadCsvLine parses one
 * logical record, handing each field to ReadQuotedValue or ReadUnquotedValue and pulling further
 * lines from the shared reader when a quoted field spans line breaks. The record sequence skips
 * the first line as a header and drops rows whose fields are all null or empty, while the header
 * methods return only that first line. When no delimiter is passed, the current culture's list
 * separator is used.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace JS.Common.Core.Csv
{
    public static class AsyncCsvImporter
    {
        /// <summary>
        /// The delimiter may still be null here; the inner ReadRecordsAsync resolves it.
        /// </summary>
        private static IEnumerable<Task<IEnumerable<string>>> FilterReadRecordsAsync(StreamReader reader, string delimiter)
        {
            // Where runs this predicate as each row is enumerated, and Result blocks until that
            // row is parsed, so a row finishes with the shared reader before the iterator reads
            // the next one. A blank line parses to an empty list, and All over an empty list is
            // true, so blank lines are dropped as well.
            return ReadRecordsAsync(reader, delimiter).Where(row => !row.Result.All(String.IsNullOrEmpty));
        }

        private static IEnumerable<TOut> Read<TOut>(string path, Func<StreamReader, IEnumerable<TOut>> action)
        {
            // The reader is opened when Read is called, before the caller enumerates anything.
            var reader = new StreamReader(File.OpenRead(path));

            // The returned sequence is lazy, so a using block would close the reader before any
            // record is read; the dispose callback is handed to Cleanup together with the sequence
            // instead.
            return action(reader).Cleanup(() => reader.Dispose());
        }

        private static async Task<IEnumerable<TOut>> ReadAsync<TOut>(string path, Func<StreamReader, Task<IEnumerable<TOut>>> action)
        {
            var reader = new StreamReader(File.OpenRead(path));

            IEnumerable<TOut> results;
            // If the action throws, nothing is returned to carry the disposal, so the reader is
            // closed here and the exception rethrown unchanged.
            try
            {
                results = await action(reader);
            }
            catch
            {
                reader.Dispose();
                throw;
            }

            return results.Cleanup(() => reader.Dispose());
        }

        /// <summary>
        /// Returns an empty list when the stream is already at its end, because a null line becomes
        /// an empty string and the loop never runs. Example with delimiter ",": the line a,"b""c",
        /// yields a, then b"c, then a trailing empty field.
        /// </summary>
        private static async Task<IEnumerable<string>> ReadCsvLine(StreamReader reader, string delimiter)
        {
            var parts = new List<string>();
            // `line` is captured and reassigned by the continuation callback below, so it may grow
            // while this loop runs.
            var line = await reader.ReadLineAsync() ?? String.Empty;
            var i = 0;
            while (i < line.Length)
            {
                // Leading whitespace before each field is discarded, for quoted and unquoted
                // fields alike.
                i = SkipWhitespace(line, i);
                if (i >= line.Length)
                {
                    // This was trailing whitespace after last separator, whose empty value is
                    // already added
                    break;
                }

                string value;
                if (line[i] == '"')
                {
                    (value, i) = await ReadQuotedValue(line, i, async () =>
                    {
                        if (!reader.EndOfStream)
                        {
                            // Assigning to the captured `line` lets the outer loop continue on the
                            // joined text after the quoted field closes. The lines are joined with
                            // Environment.NewLine, so a multi-line value keeps the platform
                            // newline inside it.
                            return line += Environment.NewLine + await reader.ReadLineAsync();
                        }
                        else
                        {
                            // This means that the file ended within quoted string,
                            // which is an error.
                            throw new IOException("Unexpected end of stream.");
                        }
                    });
                }
                else
                {
                    (value, i) = ReadUnquotedValue(line, i, delimiter);
                }

                // Doubled quotes are kept raw by ReadQuotedValue and collapsed here; the
                // replacement also runs on unquoted fields. In the example above, b""c becomes
                // b"c.
                parts.Add(value.Replace("\"\"", "\""));
                // Steps over the delimiter assumed to sit at `i`; `i` now indexes the start of the
                // next field.
                i += delimiter.Length;
                // Catches a line ending in a delimiter, optionally followed by whitespace.
                // Example: for a,"b""c", the index lands at 9, the line length, so a third, empty
                // field is added.
                if (SkipWhitespace(line, i) == line.Length)
                {
                    // The line ends after this separator, so its last value is empty.
                    parts.Add(String.Empty);
                }
            }

            return parts;
        }

        public static IEnumerable<string> ReadHeader(string filePath, string delimiter = null)
        {
            // Blocks the calling thread on the async read.
            return ReadHeaderAsync(filePath, delimiter).Result;
        }

        public static IEnumerable<string> ReadHeader(Stream stream, string delimiter = null)
        {
            return ReadHeaderAsync(stream, delimiter).Result;
        }

        public static async Task<IEnumerable<string>> ReadHeaderAsync(string filePath, string delimiter = null)
        {
            // ReadAsync closes the file if parsing throws; on success the reader's disposal is
            // handed to Cleanup with the result.
            return await ReadAsync(filePath, reader => ReadCsvLine(reader, delimiter ?? System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator));
        }

        public static async Task<IEnumerable<string>> ReadHeaderAsync(Stream stream, string delimiter = null)
        {
            // Only the first line is read. The reader wrapped around the caller's stream is not
            // disposed here, so the caller keeps ownership of the stream.
            return await ReadCsvLine(new StreamReader(stream), delimiter ?? System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator);
        }

        /// <summary>
        /// Returns the raw text between the quotes, with doubled quotes still doubled, and the
        /// index just past the closing quote. When the quote is not closed, extendLine is called to
        /// append further lines; it throws IOException if the stream ends first.
        /// </summary>
        private static async Task<(string, int)> ReadQuotedValue(string line, int i, Func<Task<string>> extendLine)
        {
            // We assume that line[i] is a quote character starting a quoted value.
            i += 1; // Skip the opening quote.
            var startIndex = i;
            while (true)
            {
                // Searching from `i` rather than the start of the value means escaped pairs
                // already passed are not seen again.
                var nextQuote = line.IndexOf('"', i);
                if (nextQuote != -1)
                {
                    // We have found a quote character, see if it's
                    // just a regular quote or part of escape.
                    if (nextQuote == line.Length - 1 || line[nextQuote + 1] != '"')
                    {
                        // It's just a closing quote. 
                        // We don't include the quote character itself.
                        var value = line.Substring(startIndex, nextQuote - startIndex);
                        // The returned index points into the possibly extended line, which is the
                        // same text as the caller's captured `line`.
                        return (value, nextQuote + 1);
                    }
                    else
                    {
                        // It's an escape, skip over it.
                        i = nextQuote + 2;
                    }
                }
                else
                {
                    // We reached the end of line before reaching the
                    // closing quote. This means that this value spans
                    // multiple lines.
                    // We need to extend the line and simply continue
                    // reading it.
                    i = line.Length;
                    // Searching resumes at the old length, which is the first character of the
                    // appended newline, while startIndex stays fixed, so the value spans the line
                    // break.
                    line = await extendLine();
                }
            }
        }

        public static IEnumerable<IEnumerable<string>> ReadRecords(string filePath, string delimiter = null)
        {
            // Each row's task is waited on in turn, so this enumerates synchronously.
            return ReadRecordsAsync(filePath, delimiter).Select(row => row.Result);
        }

        public static IEnumerable<IEnumerable<string>> ReadRecords(Stream stream, string delimiter = null)
        {
            return ReadRecordsAsync(stream, delimiter).Select(row => row.Result);
        }

        public static IEnumerable<Task<IEnumerable<string>>> ReadRecordsAsync(string filePath, string delimiter = null)
        {
            return Read(filePath, reader => FilterReadRecordsAsync(reader, delimiter));
        }

        public static IEnumerable<Task<IEnumerable<string>>> ReadRecordsAsync(Stream stream, string delimiter = null)
        {
            // The reader over the caller's stream is not disposed by this method.
            return FilterReadRecordsAsync(new StreamReader(stream), delimiter);
        }

        /// <summary>
        /// Iterator body: nothing, not even the header read, runs until the first MoveNext.
        /// </summary>
        private static IEnumerable<Task<IEnumerable<string>>> ReadRecordsAsync(StreamReader reader, string delimiter = null)
        {
            delimiter = delimiter ?? System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;

            // The header line is consumed synchronously so that the first yielded task starts on
            // the first data line.
            ReadCsvLine(reader, delimiter).Wait();
            // Skip the header row

            while (!reader.EndOfStream)
            {
                // Each yielded task reads from the same reader, so it must complete before the
                // loop checks EndOfStream again; FilterReadRecordsAsync ensures this by reading
                // Result.
                yield return ReadCsvLine(reader, delimiter);
            }
        }

        private static (string, int) ReadUnquotedValue(string line, int i, string delimiter)
        {
            // Finds the delimiter using a culture-sensitive comparison; when none remains, the
            // field runs to the end of the line.
            var separatorIndex = line.IndexOf(delimiter, i, StringComparison.CurrentCulture);
            if (separatorIndex == -1)
            {
                separatorIndex = line.Length;
            }

            var value = line.Substring(i, separatorIndex - i);
            // Trailing whitespace is trimmed from the value, but the index advances by the
            // untrimmed length, so it lands exactly on the delimiter or at the end of the line.
            return (value.TrimEnd(), i + value.Length);
        }

        /// <summary>
        /// Returns the first non-whitespace index at or after `i`, or the line length if only
        /// whitespace remains.
        /// </summary>
        private static int SkipWhitespace(string line, int i)
        {
            while (i < line.Length && Char.IsWhiteSpace(line[i]))
            {
                i += 1;
            }

            return i;
        }
    }
}
