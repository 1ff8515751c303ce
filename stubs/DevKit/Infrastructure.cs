// Stand-in for the framework's infrastructure: MongoDB settings, context and the aggregate
// repository base, and the application settings.
using System.Data;
using MongoDB.Bson;
using MongoDB.Driver;
using SeldeLia.DevKit.Domain.Entities;
using SeldeLia.DevKit.Domain.Services;

namespace SeldeLia.DevKit.Infrastructure.Database
{
    public class MongoDbSettings
    {
        public string ConnectionString { get; set; } = string.Empty;
        public string DatabaseName { get; set; } = string.Empty;
    }

    /// <summary>
    /// Sets each IMongoCollection property of the derived context to the collection named by the
    /// prefix and the property name, then creates the indexes.
    /// </summary>
    public abstract class MongoDbContext
    {
        protected MongoDbContext(MongoDbSettings settings, string collectionPrefix)
        {
            var database = new MongoClient(settings.ConnectionString).GetDatabase(settings.DatabaseName);
            var getCollection = typeof(IMongoDatabase).GetMethod(nameof(IMongoDatabase.GetCollection))!;

            foreach (var property in GetType().GetProperties())
            {
                if (!property.PropertyType.IsGenericType ||
                    property.PropertyType.GetGenericTypeDefinition() != typeof(IMongoCollection<>))
                {
                    continue;
                }

                var collection = getCollection.MakeGenericMethod(property.PropertyType.GetGenericArguments())
                    .Invoke(database, [collectionPrefix + property.Name, null]);
                property.SetValue(this, collection);
            }

            CreateIndexes();
        }

        protected abstract void CreateIndexes();
    }

    public abstract class MongoDbBaseAggregateRepository<T> : IBaseAggregateRepository<T> where T : AggregateRoot
    {
        private readonly IMongoCollection<T> _collection;

        protected MongoDbBaseAggregateRepository(IMongoCollection<T> collection)
        {
            _collection = collection;
        }

        /// <summary>An id that is no ObjectId matches nothing.</summary>
        public async Task<T?> GetByIdAsync(string id)
        {
            if (!ObjectId.TryParse(id, out _))
            {
                return null;
            }

            return await _collection.Find(e => e.Id == id).FirstOrDefaultAsync();
        }

        public async Task<List<T>> GetAllAsync() => await _collection.Find(_ => true).ToListAsync();

        public void Add(T entity) => _collection.InsertOne(entity);

        public Task AddAsync(T entity) => _collection.InsertOneAsync(entity);

        /// <summary>Replaces the stored entity only while it still has the expected version.</summary>
        public async Task ConcurrencySafeUpdateAsync(T entity, long expectedVersion)
        {
            var result = await _collection.ReplaceOneAsync(e => e.Id == entity.Id && e.Version == expectedVersion, entity);
            if (result.MatchedCount == 0)
            {
                throw new DBConcurrencyException($"{typeof(T).Name} {entity.Id} was changed by another request.");
            }
        }

        public async Task UpdateManyAsync(IEnumerable<T> entities)
        {
            foreach (var entity in entities)
            {
                await _collection.ReplaceOneAsync(e => e.Id == entity.Id, entity);
            }
        }
    }
}

namespace SeldeLia.DevKit.Infrastructure.Settings
{
    public class ApplicationSettings
    {
        public ApplicationDefaultSettings Default { get; set; } = new();
    }

    public class ApplicationDefaultSettings
    {
        public string Name { get; set; } = string.Empty;
    }
}
