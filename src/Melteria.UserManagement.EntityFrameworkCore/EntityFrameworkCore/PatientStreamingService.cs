/*
 * Streams patients to the caller in id order, reading them from the database one batch at a time
 * and yielding each as a flat export record. Each batch query is rebuilt by BuildOptimizedQuery
 * from the same filters plus a cursor holding the last id yielded, so the next batch starts
 * strictly after it instead of skipping rows. A separate count method returns an exact count when
 * filters are set and otherwise a PostgreSQL catalog estimate, with fixed numbers used when errors
 * occur.
 */
using Melteria.UserManagement.Patient;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Services;
using Volo.Abp.EntityFrameworkCore;

namespace Melteria.UserManagement.EntityFrameworkCore
{
    /// <summary>
    /// High-performance patient streaming service with cursor-based pagination
    /// </summary>
    public class PatientStreamingService : DomainService, IPatientStreamingService, ITransientDependency
    {
        private readonly IUserManagementDbContext _dbContext;

        public PatientStreamingService(IUserManagementDbContext dbContext)
        {
            _dbContext = dbContext;
        }

        /// <summary>
        /// Enumeration is lazy: no query runs until the caller iterates, and each batch is fetched
        /// only after the previous one has been consumed.
        /// </summary>
        public async IAsyncEnumerable<PatientExportData> StreamPatientsAsync(
            PatientStreamingFilters filters, 
            int batchSize = 1_000,
            [EnumeratorCancellation] CancellationToken cancellationToken = default)
        {

            var totalProcessed = 0;
            // A null LastProcessedId becomes Guid.Empty, which BuildOptimizedQuery treats as no
            // cursor, so the stream starts at the lowest id.
            var cursor = filters.LastProcessedId ?? Guid.Empty;
            var hasMore = true;
            var initialMemory = GetMemoryUsageMB();
            var peakMemory = initialMemory;

            // Cancellation seen here ends the stream quietly between batches, whereas the in-loop
            // check and ToListAsync throw.
            while (hasMore && !cancellationToken.IsCancellationRequested)
            {
                // Build paginated query with cursor
                var query = BuildOptimizedQuery(filters, cursor);

                // Fetch batch - using take approach instead of Skip for better performance
                var batchResults = await query
                    .OrderBy(p => p.Id)
                    .Take(batchSize)
                    .AsNoTracking()
                    .Select(p => new PatientExportData
                    {
                        Id = p.Id,
                        Code = p.Code,
                        PlatformUniqueId = p.PlatformUniqueId,
                        FirstName = p.FirstName,
                        LastName = p.LastName,
                        Gender = p.Gender,
                        DateOfBirth = p.DateOfBirth,
                        IsVip = p.IsVip,
                        PhoneNumber = p.PatientContactInfo
                            .Where(c => c.ContactInfoId == ContactInfoType.Phone || c.ContactInfoId == ContactInfoType.WhatsApp)
                            .Select(c => c.Value)
                            .FirstOrDefault() ?? string.Empty,
                        Nationality = p.Nationality.NationalityName ?? string.Empty,
                        IdentityType = p.IdentityType.IdentityTypeName ?? string.Empty,
                        IdentityValue = p.IdentityType.IdentityTypeValue ?? string.Empty
                    })
                    .ToListAsync(cancellationToken);

                // A full batch means more rows may follow. With batchSize 1000, 2500 matches give
                // batches of 1000, 1000 and 500 and then stop, while exactly 2000 matches need a
                // third, empty query before stopping.
                hasMore = batchResults.Count == batchSize;


                foreach (var patient in batchResults)
                {
                    // The cursor advances with each yielded record, and because the query orders
                    // by Id and keeps only ids after the cursor, the next batch resumes right
                    // after the last row.
                    cursor = patient.Id;
                    totalProcessed++;

                    yield return patient;

                    // Monitor memory every 100 records
                    if (totalProcessed % 100 == 0)
                    {
                        // Checked after records 100, 200 and so on, so a cancelled consumer stops
                        // within 100 further records.
                        cancellationToken.ThrowIfCancellationRequested();

                        // Monitor memory usage
                        var currentMemory = GetMemoryUsageMB();
                        if (currentMemory > peakMemory)
                        {
                            peakMemory = currentMemory;
                        }
                    }
                }

                batchResults.Clear();
            }
        }


        /// <summary>
        /// Get total count for progress tracking - optimized with PostgreSQL statistics
        /// </summary>
        public async Task<long> GetEstimatedCountAsync(
            PatientStreamingFilters filters,
            CancellationToken cancellationToken = default)
        {
            // Any exception, including cancellation, is caught below and turns into 1,000,000
            // instead of propagating.
            try
            {
                // For filtered queries, use actual count (but with optimization)
                if (HasSignificantFilters(filters))
                {
                    // Passing Guid.Empty skips the cursor condition, so the count covers every
                    // matching patient regardless of LastProcessedId.
                    var query = BuildOptimizedQuery(filters, Guid.Empty);
                    return await query.CountAsync(cancellationToken);
                }

                // For unfiltered queries, use PostgreSQL table statistics (fast approximation)
                var estimatedCount = await GetPostgreSqlTableEstimateAsync(cancellationToken);
                return estimatedCount;
            }
            catch (Exception)
            {
                // Fallback to a reasonable estimate
                return 1_000_000L;
            }
        }

        #region Private Methods

        /// <summary>
        /// Build filtered query with related data included
        /// </summary>
        private IQueryable<PatientEntity> BuildOptimizedQuery(PatientStreamingFilters filters, Guid cursor)
        {
            // Each call starts a fresh query from the PatientEntity set, and the conditions below
            // are ANDed together, so every filter that is set must match.
            var query = _dbContext.PatientEntity
                .Include(p => p.PatientContactInfo)
                .Include(p => p.Nationality)
                .Include(p => p.IdentityType)
                .AsQueryable();

            // Apply cursor-based pagination first (most selective)
            if (cursor != Guid.Empty)
            {
                // Combined with the caller's OrderBy on Id, this makes each batch begin strictly
                // after the last streamed id. The database's ordering of ids must agree with this
                // comparison for no rows to be skipped or repeated.
                query = query.Where(p => p.Id.CompareTo(cursor) > 0);
            }

            // Apply other filters in order of selectivity (most selective first)
            if (!string.IsNullOrWhiteSpace(filters.Code))
                query = query.Where(p => p.Code == filters.Code);

            if (filters.Gender.HasValue)
                query = query.Where(p => p.Gender == filters.Gender.Value);

            if (filters.IsVip.HasValue)
                query = query.Where(p => p.IsVip == filters.IsVip.Value);

            // Both date bounds are inclusive, so a From equal to To selects that single value.
            if (filters.DateOfBirthFrom.HasValue)
                query = query.Where(p => p.DateOfBirth >= filters.DateOfBirthFrom.Value);

            if (filters.DateOfBirthTo.HasValue)
                query = query.Where(p => p.DateOfBirth <= filters.DateOfBirthTo.Value);

            if (filters.CreatedFrom.HasValue)
                query = query.Where(p => p.CreationTime >= filters.CreatedFrom.Value);

            if (filters.CreatedTo.HasValue)
                query = query.Where(p => p.CreationTime <= filters.CreatedTo.Value);

            return query;
        }

        /// <summary>
        /// Quick check if filters are significant enough to warrant actual counting
        /// </summary>
        private bool HasSignificantFilters(PatientStreamingFilters filters)
        {
            // Mirrors the filter checks in BuildOptimizedQuery, excluding the cursor. A filter
            // added there must also be added here, or a count using only that filter would return
            // the unfiltered table estimate.
            return !string.IsNullOrWhiteSpace(filters.Code) ||
                   filters.Gender.HasValue ||
                   filters.IsVip.HasValue ||
                   filters.DateOfBirthFrom.HasValue ||
                   filters.DateOfBirthTo.HasValue ||
                   filters.CreatedFrom.HasValue ||
                   filters.CreatedTo.HasValue;
        }

        /// <summary>
        /// Get PostgreSQL table size estimate for fast unfiltered counts
        /// </summary>
        private async Task<long> GetPostgreSqlTableEstimateAsync(CancellationToken cancellationToken)
        {
            try
            {
                // reltuples is PostgreSQL's planner statistic for an ordinary table ('r') with
                // exactly this relation name. VACUUM and ANALYZE refresh it, so it approximates
                // the row count rather than counting rows.
                const string sql = @"
                SELECT COALESCE(reltuples::bigint, 0) as estimate
                FROM pg_class 
                WHERE relname = 'PatientEntity' AND relkind = 'r'";

                // Uses the context's own connection and opens it only if it is closed, leaving an
                // already-open connection as it is.
                var connection = _dbContext.Database.GetDbConnection();
                await using var command = connection.CreateCommand();

                command.CommandText = sql;

                if (connection.State != ConnectionState.Open)
                {
                    await connection.OpenAsync(cancellationToken);
                }

                var result = await command.ExecuteScalarAsync(cancellationToken);
                var estimate = Convert.ToInt64(result ?? 0);

                // A missing row, a zero estimate or a negative one, such as for a table not yet
                // analyzed, all give 500,000.
                return estimate > 0 ? estimate : 500_000L; // Minimum fallback
            }
            catch (Exception)
            {
                return 500_000L; // Safe fallback for large datasets
            }
        }

        /// <summary>
        /// Get current memory usage in MB
        /// </summary>
        private double GetMemoryUsageMB()
        {
            var process = Process.GetCurrentProcess();
            // WorkingSet64 is in bytes, so 104,857,600 bytes gives 100.0.
            return process.WorkingSet64 / 1024.0 / 1024.0;
        }


        #endregion
    }
}
