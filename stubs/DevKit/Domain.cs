// Stand-in for the framework's domain building blocks: entities, aggregate roots, value objects,
// domain events, specifications, repositories and domain exceptions.
using System.Reflection;
using MediatR;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using SeldeLia.DevKit.Core.Exceptions;
using SeldeLia.DevKit.Domain.Events;

namespace SeldeLia.DevKit.Domain.Entities
{
    public abstract class Entity
    {
        protected Entity()
        {
            Id = ObjectId.GenerateNewId().ToString();
        }

        [BsonRepresentation(BsonType.ObjectId)]
        public string Id { get; private set; }
    }

    public abstract class AggregateRoot : Entity
    {
        private List<IDomainEvent>? _domainEvents;

        protected AggregateRoot()
        {
            CreationTime = DateTime.UtcNow;
        }

        public long Version { get; private set; }
        public DateTime CreationTime { get; private set; }

        protected void AddDomainEvent(IDomainEvent domainEvent) => (_domainEvents ??= []).Add(domainEvent);

        public IReadOnlyList<IDomainEvent> GetDomainEvents() => _domainEvents?.ToList() ?? [];

        /// <summary>Checks the invariants, then moves the version on by one.</summary>
        protected void TrackChange(string changeName)
        {
            CheckInvariants();
            Version++;
        }

        protected abstract void CheckInvariants();
    }
}

namespace SeldeLia.DevKit.Domain.ValueObjects
{
    public abstract record BaseValueObject
    {
        protected abstract void CheckPolicies();
    }

    public record Timestamp : BaseValueObject
    {
        private Timestamp(DateTime dateTime)
        {
            DateTime = dateTime.ToUniversalTime();
        }

        public DateTime DateTime { get; private set; }

        public static Timestamp Create(DateTime dateTime) => new(dateTime);

        public static Timestamp CreateUtcNow() => new(DateTime.UtcNow);

        public DateTime ToLocalTime() => DateTime.ToLocalTime();

        protected override void CheckPolicies()
        {
        }
    }
}

namespace SeldeLia.DevKit.Domain.Events
{
    public interface IDomainEvent : INotification;
}

namespace SeldeLia.DevKit.Domain.Specifications
{
    public interface ISpecification<in T>
    {
        bool IsSatisfiedBy(T entity);
    }
}

namespace SeldeLia.DevKit.Domain.Services
{
    public interface IBaseAggregateRepository<T> where T : Entities.AggregateRoot
    {
        Task<T?> GetByIdAsync(string id);
        Task<List<T>> GetAllAsync();
        void Add(T entity);
        Task AddAsync(T entity);
        Task ConcurrencySafeUpdateAsync(T entity, long expectedVersion);
        Task UpdateManyAsync(IEnumerable<T> entities);
    }
}

namespace SeldeLia.DevKit.Domain.Exceptions
{
    /// <summary>
    /// A rule broken in the domain. The message is the text of the resource named by the key on the
    /// resource type, with the placeholders formatted into it.
    /// </summary>
    public class DomainException : Exception
    {
        public DomainException(string key, Type resourceType, MessagePlaceholder[]? placeholders)
            : base(Format(key, resourceType, placeholders))
        {
        }

        private static string Format(string key, Type resourceType, MessagePlaceholder[]? placeholders)
        {
            var text = resourceType.GetProperty(key, BindingFlags.Public | BindingFlags.Static)?.GetValue(null) as string ?? key;
            return string.Format(text, (placeholders ?? []).Select(p => (object)p.Text).ToArray());
        }
    }
}
