// Stand-in for ABP's Volo.Abp.EntityFrameworkCore.DistributedEvents: the event inbox and outbox tables.
using System;
using Microsoft.EntityFrameworkCore;

namespace Volo.Abp.EntityFrameworkCore.DistributedEvents;

public interface IHasEventInbox
{
    DbSet<IncomingEventRecord> IncomingEvents { get; set; }
}

public interface IHasEventOutbox
{
    DbSet<OutgoingEventRecord> OutgoingEvents { get; set; }
}

public class IncomingEventRecord
{
    public Guid Id { get; set; }
    public string EventName { get; set; }
    public byte[] EventData { get; set; }
    public DateTime CreationTime { get; set; }
}

public class OutgoingEventRecord
{
    public Guid Id { get; set; }
    public string EventName { get; set; }
    public byte[] EventData { get; set; }
    public DateTime CreationTime { get; set; }
}

public static class EventsModelBuilderExtensions
{
    public static void ConfigureEventInbox(this ModelBuilder builder)
    {
        // This stub only names the table; ABP's version also applies its table prefix and schema
        // and configures columns and indexes.
        builder.Entity<IncomingEventRecord>(b => b.ToTable("EventInbox"));
    }

    public static void ConfigureEventOutbox(this ModelBuilder builder)
    {
        builder.Entity<OutgoingEventRecord>(b => b.ToTable("EventOutbox"));
    }
}
