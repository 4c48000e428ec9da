/*
 * Entity Framework Core context holding queued messages, keyed on queue name plus receipt handle,
 * and component log rows with a database-generated identity id and an index on event id.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.EntityFrameworkCore;


namespace Dalrobex.TestComponents.Database
{
    [ExcludeFromCodeCoverage]
    public class TestContext : DbContext
    {
        public TestContext(DbContextOptions<TestContext> options) : base(options)
        {
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<QueuedDbMessage>().HasKey(m => new {m.Queue, m.ReceiptHandle});

            base.OnModelCreating(modelBuilder);

            modelBuilder.Entity<LogMessage>().HasKey(m => m.Id);
            // Identity-always column: the database assigns every Id, so inserts must leave it
            // unset.
            modelBuilder.Entity<LogMessage>().Property(e => e.Id).UseIdentityAlwaysColumn().ValueGeneratedOnAdd();
            modelBuilder.Entity<LogMessage>().HasIndex(e => e.EventId);
        }

        public DbSet<QueuedDbMessage> Messages { get; set; }
        public DbSet<LogMessage> ComponentLogs { get; set; }
    }
}
