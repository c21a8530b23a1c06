/*
 * Contract for provider read iterators: Initialize stores the query, and BasePageIterator also
 * holds the user and authenticator that each provider iterator copies from its provider.
 */
namespace PrinoVex.Web.Common
{
    public interface IPageIterator<T>
    {
        void Initialize(ProviderQuery ProviderQuery);
    }

    public abstract class BasePageIterator<T> : IPageIterator<T>
    {
        public string UserEmailID { get; set; }
        public IAuthenticator Authenticator { get; set; }
        public ProviderQuery ProviderQuery { get; private set; }

        public virtual void Initialize(ProviderQuery ProviderQuery)
        {
            this.ProviderQuery = ProviderQuery;
        }
    }

    public class ProviderQuery
    {
    }
}
