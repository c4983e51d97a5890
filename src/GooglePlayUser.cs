/// <summary>
/// A user of the social service, made from the service's id and screen name.
/// </summary>
public sealed class GooglePlayUser : IUser {
    private readonly string id;
    private readonly string name;

    public GooglePlayUser(string id, string name) {
        this.id = id;
        this.name = name;
    }

    public string Id { get { return id; } }

    public string Name { get { return name; } }
}
