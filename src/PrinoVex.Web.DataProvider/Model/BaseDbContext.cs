/*
 * Wraps Entity Framework's SaveChanges with logging and a bounded retry. Concurrency and update
 * failures are logged and rethrown at once, with no retry. Any other exception whose message
 * contains "database is locked" is retried after a random pause, up to ten attempts in total.
 * Every other exception is logged and rethrown. The context's Name goes into each log message so
 * failures can be traced to a particular database.
 */
using System;
using Microsoft.EntityFrameworkCore;
using log4net;
using System.Threading;
using PrinoVex.Web.Common;

namespace PrinoVex.Web.DataProvider.Model
{
    public class BaseDbContext : DbContext
    {
        private static readonly ILog Logger = Helper.GetLogger ("DataBaseOperation", "DataBaseLogger", null);

        /// <summary>
        /// Set only by derived contexts; it appears in every log message written by SaveChanges.
        /// </summary>
        private string m_Name;
        public string Name
        {
            get { return m_Name; }
            protected set { m_Name = value; }
        }
        public override int SaveChanges ()
        {
            // Total attempts, not extra retries: the tenth locked failure brings Count to zero and
            // rethrows.
            const int MAX_RETRY_COUNT = 10;
            int Count = MAX_RETRY_COUNT;
            // Keeps the loop going; it is true only after a locked failure that still has attempts
            // left.
            bool AddException = false;
            do
            {
                try
                {
                    AddException = false;
                    return base.SaveChanges ();
                }
                catch (DbUpdateConcurrencyException ex)
                {
                    new LogInformation
                    {
                        FunctionName = "BaseDbContext -> SaveChanges() - DbUpdateConcurrencyException",
                        Message = "Error updating database " + this.Name
                    }.WriteErrorLog (ex, Logger);
                    throw;
                }
                catch (DbUpdateException ex)
                {
                    new LogInformation
                    {
                        FunctionName = "BaseDbContext -> SaveChanges() - DbUpdateException",
                        Message = "Error updating database " + this.Name
                    }.WriteErrorLog (ex, Logger);
                    throw;
                }
                catch (Exception ex)
                {
                    // Lock failures are recognised only by this text in the message, and only for
                    // exceptions that are not DbUpdateException.
                    if (ex.Message.Contains ("database is locked"))
                    {
                        AddException = true;
                        // Example: the first locked failure makes Count 9 and logs "Retry : 9";
                        // the tenth makes Count 0 and takes the branch below.
                        Count--;
                        if (Count == 0)
                        {
                            new LogInformation
                            {
                                FunctionName = "BaseDbContext -> SaveChanges()",
                                Message = "Retry Completed, Error updating database " + this.Name
                            }.WriteErrorLog (ex, Logger);
                            throw;
                        }
                        else
                        {
                            new LogInformation
                            {
                                FunctionName = "BaseDbContext -> SaveChanges()",
                                Message = "Retry : " + Count + ", Error updating database " + this.Name
                            }.WriteWarningLog (ex, Logger);
                            Random Random = new Random ();
                            // Random.Next excludes its upper bound, so the pause is 100 to 599 ms,
                            // which spreads out competing writers.
                            Thread.Sleep (Random.Next (100, 600));
                        }
                    }
                    else
                    {
                        new LogInformation
                        {
                            FunctionName = "BaseDbContext -> SaveChanges()",
                            Message = "Error updating database " + this.Name
                        }.WriteErrorLog (ex, Logger);
                        throw;
                    }
                }
            } while (AddException && Count > 0);

            return -1;
        }
    }
}
