/*
 * Defines a MongoDB context holding the User and Role collections, built from MongoDB settings
 * plus a fixed string handed to the MongoDbContext base. Its index override adds three ascending
 * indexes on users.
 */
using SeldeLia.DevKit.Authorization.Domain.Roles;
using SeldeLia.DevKit.Authorization.Domain.Users;
using SeldeLia.DevKit.Infrastructure.Database;
using MongoDB.Driver;

namespace SeldeLia.DevKit.Authorization.Infrastructure;

internal class AuthorizationDbContext : MongoDbContext
{
    public AuthorizationDbContext(MongoDbSettings mongoDbSettings) : base(mongoDbSettings, "CB_")
    {
    }

    public IMongoCollection<User> Users { get; private set; }
    public IMongoCollection<Role> Roles { get; private set; }
    protected override void CreateIndexes()
    {
        // Email is the only unique index here, so the database rejects two users sharing an email;
        // Mobile and Roles values may repeat across users.
        Users.Indexes.CreateOne(new CreateIndexModel<User>(
            Builders<User>.IndexKeys.Ascending(x => x.Email),
            new CreateIndexOptions() { Name = "Email", Unique = true }));
        Users.Indexes.CreateOne(new CreateIndexModel<User>(
            Builders<User>.IndexKeys.Ascending(x => x.Mobile),
            new CreateIndexOptions() { Name = "Mobile", Unique = false }));
        Users.Indexes.CreateOne(new CreateIndexModel<User>(
            Builders<User>.IndexKeys.Ascending(x => x.Roles),
            new CreateIndexOptions() { Name = "Roles", Unique = false }));
    }
}
