/*
 * Keeps a history of cleanup runs and scan runs in a local SQLite database at AppPaths.Database.
 * The constructor creates both tables when missing and adds the report_path column to
 * cleanup_runs, so it must run before the other methods rely on that schema. Each method opens its
 * own connection through Open and disposes it before returning, so no connection is shared between
 * calls. The scan methods catch and log every exception, while Add and List let database errors
 * reach the caller. Timestamps are stored as round-trip "o" strings and parsed back with
 * DateTimeOffset.Parse.
 */
using Renritix.PcCare.Core.Models;
using Renritix.PcCare.Core.Support;
using Microsoft.Data.Sqlite;

namespace Renritix.PcCare.Core.Persistence;

/// <summary>
/// Lightweight local cleanup and scan history in a SQLite database.
/// </summary>
public sealed class HistoryStore
{
    public HistoryStore()
    {
        // Creates the data folders before SQLite opens the database file inside them.
        AppPaths.EnsureCreated();
        using var connection = Open();
        using var command = connection.CreateCommand();
        command.CommandText = """
            CREATE TABLE IF NOT EXISTS cleanup_runs (
                id TEXT PRIMARY KEY,
                started_at TEXT NOT NULL,
                finished_at TEXT NOT NULL,
                bytes_before INTEGER NOT NULL,
                bytes_after INTEGER NOT NULL,
                bytes_freed INTEGER NOT NULL,
                item_count INTEGER NOT NULL,
                restore_point TEXT,
                quarantine_path TEXT
            );
            """;
        command.ExecuteNonQuery();
        // Runs after the CREATE so the table exists; on a fresh database it adds report_path, and
        // where the column already exists SQLite rejects the duplicate.
        using var migrate = connection.CreateCommand();
        migrate.CommandText = "ALTER TABLE cleanup_runs ADD COLUMN report_path TEXT;";
        // Every SqliteException from this statement is swallowed, not only the duplicate-column
        // case.
        try { migrate.ExecuteNonQuery(); } catch (SqliteException) { /* already there */ }
        using var scans = connection.CreateCommand();
        scans.CommandText = """
            CREATE TABLE IF NOT EXISTS scan_runs (
                id TEXT PRIMARY KEY,
                finished_at TEXT NOT NULL,
                score INTEGER NOT NULL,
                issue_count INTEGER NOT NULL,
                junk_bytes INTEGER NOT NULL,
                startup_heavy INTEGER NOT NULL,
                privacy_items INTEGER NOT NULL,
                is_full INTEGER NOT NULL
            );
            """;
        scans.ExecuteNonQuery();
    }

    public void AddScan(SmartScanResult result)
    {
        try
        {
            using var connection = Open();
            using var command = connection.CreateCommand();
            command.CommandText = """
                INSERT OR REPLACE INTO scan_runs
                    (id, finished_at, score, issue_count, junk_bytes, startup_heavy, privacy_items, is_full)
                VALUES
                    ($id, $finished, $score, $issues, $junk, $startup, $privacy, $full);
                """;
            // A fresh 32-character hex id per call, so INSERT OR REPLACE never matches an existing
            // row and each call adds one.
            command.Parameters.AddWithValue("$id", Guid.NewGuid().ToString("N"));
            command.Parameters.AddWithValue("$finished", result.CompletedAt.ToString("o"));
            command.Parameters.AddWithValue("$score", result.Health.Score);
            command.Parameters.AddWithValue("$issues", result.Health.Issues.Count);
            command.Parameters.AddWithValue("$junk", result.Junk.TotalBytes);
            // Counts enabled startup entries whose impact is High or Medium; the pattern binds as
            // IsEnabled && (High or Medium).
            command.Parameters.AddWithValue("$startup", result.Startup.Count(s => s.IsEnabled && s.Impact is StartupImpact.High or StartupImpact.Medium));
            // Only privacy targets classed Safe are counted.
            command.Parameters.AddWithValue("$privacy", result.Privacy.Count(p => p.Safety == SafetyClass.Safe));
            // Stored as 1 or 0 and read back in ListScans by comparing to 1.
            command.Parameters.AddWithValue("$full", result.IsFullScan ? 1 : 0);
            command.ExecuteNonQuery();
        }
        catch (Exception ex)
        {
            // A storage failure is only logged at debug level; the caller gets no signal.
            Serilog.Log.Debug(ex, "Could not store scan run");
        }
    }

    public IReadOnlyList<ScanRunRecord> ListScans(int take = 60)
    {
        var items = new List<ScanRunRecord>();
        try
        {
            using var connection = Open();
            using var command = connection.CreateCommand();
            // finished_at is compared as text, so rows come out in the order their stored strings
            // sort.
            command.CommandText = """
                SELECT id, finished_at, score, issue_count, junk_bytes, startup_heavy, privacy_items, is_full
                FROM scan_runs
                ORDER BY finished_at DESC
                LIMIT $take;
                """;
            // take caps the number of rows returned; the default is 60.
            command.Parameters.AddWithValue("$take", take);
            using var reader = command.ExecuteReader();
            while (reader.Read())
            {
                items.Add(new ScanRunRecord
                {
                    Id = reader.GetString(0),
                    FinishedAt = DateTimeOffset.Parse(reader.GetString(1)),
                    Score = reader.GetInt32(2),
                    IssueCount = reader.GetInt32(3),
                    JunkBytes = reader.GetInt64(4),
                    StartupHeavy = reader.GetInt32(5),
                    PrivacyItems = reader.GetInt32(6),
                    IsFull = reader.GetInt32(7) == 1
                });
            }
        }
        catch (Exception ex)
        {
            // On failure, the rows read so far are returned, possibly none.
            Serilog.Log.Debug(ex, "Could not list scan runs");
        }
        return items;
    }

    /// <summary>
    /// Unlike AddScan, nothing is caught here: a RunId already in the table violates the primary
    /// key and throws to the caller, as do other database errors.
    /// </summary>
    public void Add(CleanupReport report, string? reportPath = null)
    {
        using var connection = Open();
        using var command = connection.CreateCommand();
        command.CommandText = """
            INSERT INTO cleanup_runs
                (id, started_at, finished_at, bytes_before, bytes_after, bytes_freed, item_count, restore_point, quarantine_path, report_path)
            VALUES
                ($id, $started, $finished, $before, $after, $freed, $count, $restore, $quarantine, $report);
            """;
        command.Parameters.AddWithValue("$id", report.RunId);
        command.Parameters.AddWithValue("$started", report.StartedAt.ToString("o"));
        command.Parameters.AddWithValue("$finished", report.FinishedAt.ToString("o"));
        command.Parameters.AddWithValue("$before", report.BytesBefore);
        command.Parameters.AddWithValue("$after", report.BytesAfter);
        command.Parameters.AddWithValue("$freed", report.BytesFreed);
        command.Parameters.AddWithValue("$count", report.ItemsCleaned);
        // Null optional values are bound as DBNull so the column is stored as SQL NULL.
        command.Parameters.AddWithValue("$restore", report.RestorePointName ?? (object)DBNull.Value);
        command.Parameters.AddWithValue("$quarantine", report.QuarantinePath ?? (object)DBNull.Value);
        command.Parameters.AddWithValue("$report", reportPath ?? (object)DBNull.Value);
        command.ExecuteNonQuery();
    }

    public IReadOnlyList<HistoryEntry> List(int take = 30)
    {
        using var connection = Open();
        using var command = connection.CreateCommand();
        command.CommandText = """
            SELECT id, started_at, finished_at, bytes_before, bytes_after, bytes_freed, item_count, restore_point, quarantine_path, report_path
            FROM cleanup_runs
            ORDER BY started_at DESC
            LIMIT $take;
            """;
        command.Parameters.AddWithValue("$take", take);
        var result = new List<HistoryEntry>();
        using var reader = command.ExecuteReader();
        while (reader.Read())
        {
            // Columns 8 and 9 may hold NULL, so they are checked with IsDBNull before GetString.
            string? quarantine = reader.IsDBNull(8) ? null : reader.GetString(8);
            string? reportPath = reader.IsDBNull(9) ? null : reader.GetString(9);
            // ReportPath is kept only while the report file still exists, and CanRestore is true
            // only while the quarantine folder exists, so runs whose files were removed show as
            // not restorable.
            result.Add(new HistoryEntry
            {
                RunId = reader.GetString(0),
                StartedAt = DateTimeOffset.Parse(reader.GetString(1)),
                FinishedAt = DateTimeOffset.Parse(reader.GetString(2)),
                BytesBefore = reader.GetInt64(3),
                BytesAfter = reader.GetInt64(4),
                BytesFreed = reader.GetInt64(5),
                ItemCount = reader.GetInt32(6),
                RestorePointName = reader.IsDBNull(7) ? null : reader.GetString(7),
                QuarantinePath = quarantine,
                ReportPath = string.IsNullOrWhiteSpace(reportPath) || !File.Exists(reportPath) ? null : reportPath,
                CanRestore = !string.IsNullOrWhiteSpace(quarantine) && Directory.Exists(quarantine)
            });
        }
        return result;
    }

    private static SqliteConnection Open()
    {
        // The caller owns the opened connection and must dispose it; every method here does so
        // with using.
        var connection = new SqliteConnection("Data Source=" + AppPaths.Database);
        connection.Open();
        return connection;
    }
}
