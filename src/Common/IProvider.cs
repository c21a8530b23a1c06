/*
 * Contract that every provider keeps, and a base class for providers. BaseProvider holds the
 * authenticator and the user's email, so SetAuthenticator has to run before anything that stamps
 * items with UserEmailID. Initialize and SetAuthenticator return the provider itself, so calls can
 * be chained. Document providers add ReadChunk and WriteChunk, which take a ChunkData by ref and
 * report success as a bool.
 */
namespace PrinoVex.Web.Common
{
    /// <summary>
    /// What a host calls on a provider: SetAuthenticator and Initialize, then the reads and writes.
    /// </summary>
    public interface IProvider<T> where T : ProviderItem
    {
        IProvider<T> Initialize();

        IProvider<T> SetAuthenticator(IAuthenticator Authenticator);

        IPageIterator<T> Read(ProviderQuery ProviderQuery);

        T Write(T Item);

        IPageIterator<FolderItem> ReadFolder(ProviderQuery ProviderQuery);

        FolderItem WriteFolder(FolderItem Item);
    }

    public interface IDocumentProvider<T> : IProvider<T> where T : ProviderItem
    {
        bool ReadChunk(T DocumentItem, ref ChunkData ChunkData);

        bool WriteChunk(T DocumentItem, ref ChunkData ChunkData);
    }

    public interface IEmailProvider<T> : IProvider<T> where T : ProviderItem
    {
    }

    public abstract class BaseProvider<T> : IProvider<T> where T : ProviderItem
    {
        public IAuthenticator Authenticator { get; protected set; }
        public string UserEmailID { get; protected set; }

        public virtual IProvider<T> Initialize()
        {
            return this;
        }

        public virtual IProvider<T> SetAuthenticator(IAuthenticator Authenticator)
        {
            this.Authenticator = Authenticator;
            // The email is read from the authenticator only once, here; a later change on the
            // authenticator is not seen unless SetAuthenticator runs again.
            UserEmailID = Authenticator.UserEmailID;
            return this;
        }

        public abstract IPageIterator<T> Read(ProviderQuery ProviderQuery);

        public abstract T Write(T Item);

        public abstract IPageIterator<FolderItem> ReadFolder(ProviderQuery ProviderQuery);

        public abstract FolderItem WriteFolder(FolderItem Item);
    }
}
