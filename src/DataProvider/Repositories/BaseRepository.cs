/*
 * Generic Entity Framework Core repository for entities derived from BaseEntity, keyed by a
 * numeric ID. Every method gets its context from GetDbContext, which in this class builds a new
 * FileSystemDbContext from the user email ID given to the constructor on each call. Each method
 * runs one query, or one change followed by an immediate SaveChanges. Entities returned by one
 * call are therefore not tracked by the context used in the next call.
 */
using Microsoft.EntityFrameworkCore;
using PrinoVex.Web.FileSystem.DataProvider.Model;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace PrinoVex.Web.DataProvider.Repositories
{
    public abstract class BaseRepository<T> : IBaseRepository<T> where T : BaseEntity
    {
        /// <summary>
        /// Passed into every context this class creates, so all queries run for the user given at
        /// construction.
        /// </summary>
        private readonly string UserEmailID;

        public BaseRepository(string UserEmailID)
        {
            this.UserEmailID = UserEmailID;
        }

        public virtual List<T> GetAll()
        {
            return GetDbContext().Set<T>().ToList<T>();
        }
        public virtual List<T> Search(Expression<System.Func<T, bool>> predicate)
        {
            return GetDbContext().Set<T>().Where(predicate).ToList<T>();
        }

        public virtual bool GetExists(Expression<System.Func<T, bool>> predicate)
        {
            return GetDbContext().Set<T>().Where(predicate).Any();
        }

        public virtual void Insert(List<T> entityList)
        {
            var db = GetDbContext();
            db.Set<T>().AddRange(entityList);
            db.SaveChanges();
        }

        public virtual void Insert(T entity)
        {
            var db = GetDbContext();
            db.Set<T>().Add(entity);
            db.SaveChanges();
        }

        public virtual void Delete(T entity)
        {
            var db = GetDbContext();
            db.Set<T>().Remove(entity);
            db.SaveChanges();
        }

        public virtual void Delete(List<T> entityList)
        {
            var db = GetDbContext();
            db.Set<T>().RemoveRange(entityList);
            db.SaveChanges();
        }

        public virtual void Update(T entity)
        {
            var db = GetDbContext();
            // The context is new and does not track the entity, so setting the state to Modified
            // attaches it and marks every property for update.
            db.Entry(entity).State = EntityState.Modified;
            db.SaveChanges();
        }

        public virtual void Update(List<T> entityList)
        {
            var db = GetDbContext();
            db.Set<T>().UpdateRange(entityList);
            db.SaveChanges();
        }
        public int GetCount()
        {
            return GetDbContext().Set<T>().Count();
        }
        public int GetCount(Expression<System.Func<T, bool>> predicate)
        {
            return GetDbContext().Set<T>().Where(predicate).Count();
        }
        public T GetByID(long id)
        {
            // Returns null when no row has this ID, because T is a class.
            return GetDbContext().Set<T>().Where(e => e.ID == id).FirstOrDefault();
        }
        public T GetByID(string id)
        {
            // Any exception, whether from long.Parse on null, non-numeric or out-of-range text or
            // from the query itself, yields null. For example, "42" looks up ID 42 and "abc"
            // returns null.
            try
            {
                return GetByID(long.Parse(id));
            }
            catch
            {
                return default(T);
            }
        }
        //Do not Create New Object Instance For Do Context Use GetDbContext()
        public virtual DbContext GetDbContext()
        {
            return new PrinoVex.Web.FileSystem.DataProvider.FileSystemDbContext(UserEmailID);
        }

    }
}
