/*
 * Holds per-category migration counters and timings, stored as JSON in the Summary columns of User
 * and UserJob. Each field starts as a CategorySummary tagged with its own category, so a new
 * summary serializes all four categories.
 */
using System;

namespace PrinoVex.Web.DataProvider.Model.Migration
{
    public class MigrationSummary
    {
        public CategorySummary Email = new CategorySummary { CategoryType = CategoryType.Email };
        public CategorySummary Calendar = new CategorySummary { CategoryType = CategoryType.Calendar };
        public CategorySummary Contact = new CategorySummary { CategoryType = CategoryType.Contact };
        public CategorySummary Document = new CategorySummary { CategoryType = CategoryType.Document };
    }
    public class CategorySummary
    {
        public CategoryType CategoryType { get; set; }
        public long ReadCount { get; set; }
        public long ProcessedCount { get; set; }
        public long FailedCount { get; set; }
        /// <summary>
        /// The summary view reads this JSON key by name and reports it as ProcessedSize, so
        /// renaming it changes the view's results.
        /// </summary>
        public long TotalItemsProcessedSize { get; set; }
        public DateTime From { get; set; }
        public DateTime To { get; set; }
        public DateTime ProcessStartedOn { get; set; }
        public DateTime ProcessCompletedOn { get; set; }
    }
}
