using Microsoft.EntityFrameworkCore;
using PrinoVex.Web.FileSystem.DataProvider.Model;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace PrinoVex.Web.DataProvider.Repositories
{
    /// <summary>
    /// Base interface to be implemented by every repository.
    /// </summary>
    /// <typeparam name="T">Model class</typeparam>
    public interface IBaseRepository<T>
        where T : BaseEntity
    {
        #region GetRecords
        /// <summary>
        /// Returns all <see cref="BaseEntity"/>.
        /// </summary>
        /// <returns>list of <see cref="BaseEntity"/></returns>
        List<T> GetAll();
        /// <summary>
        /// Returns all <see cref="BaseEntity"/> by given <see cref="Expression"/>.
        /// </summary>
        /// <param name="predicate">Predicate query for search</param>
        /// <returns>List of <see cref="BaseEntity"/></returns>
        List<T> Search(Expression<Func<T, bool>> predicate);
        /// <summary>
        /// Returns wether record exists by given <see cref="Expression"/>.
        /// </summary>
        /// <param name="predicate">Search on predicate </param>
        /// <returns>Is exists status</returns>
        bool GetExists(Expression<Func<T, bool>> predicate);
        /// <summary>
        /// Returns <see cref="BaseEntity"/> by ID.
        /// </summary>
        /// <param name="ID">ID of <see cref="BaseEntity"/></param>
        /// <returns> <see cref="BaseEntity"/> </returns>
        T GetByID(long ID);
        
        /// <summary>
        /// Returns <see cref="BaseEntity"/> by ID written as a string.
        /// </summary>
        /// <param name="ID">ID of <see cref="BaseEntity"/> as a string</param>
        /// <returns> <see cref="BaseEntity"/> </returns>
        T GetByID(string ID);
        #endregion

        #region Insertion
        /// <summary>
        /// Insert multiple files.
        /// </summary>
        /// <param name="entityList">List of <see cref="BaseEntity"/></param>
        void Insert(List<T> entityList);
        /// <summary>
        /// Insert By Entity
        /// </summary>
        /// <param name="entity">Instance of <see cref="BaseEntity"/> to insert into Datastore</param>
        void Insert(T entity);
        #endregion

        #region Deletion
        /// <summary>
        /// delete By Entity
        /// </summary>
        /// <param name="entity">Instance of <see cref="BaseEntity"/> to delete from Datastore</param>
        void Delete(T entity);
        /// <summary>
        /// Deletes instance of <typeparamref name="T"/> from datastore.
        /// </summary>
        /// <param name="entityList">List of <see cref="BaseEntity"/> to delete from Datastore</param>
        void Delete(List<T> entityList);
        #endregion

        #region Updation
        /// <summary>
        /// Update the given instance of class <typeparamref name="T"/>, the instance should exist in Datastore
        /// </summary>
        /// <param name="entity">Instance of <see cref="BaseEntity"/> to upadte from Datastore</param>
        void Update(T entity);
        /// <summary>
        /// Update multiple instances of <typeparamref name="T"/>, all the given instances should exist in DB
        /// </summary>
        /// <param name="entityList">List of <see cref="BaseEntity"/> to update from Datastore</param>
        void Update(List<T> entityList);
        #endregion     

        /// <summary>
        /// Returns the number of rows in the <typeparamref name="T"/> table.
        /// </summary>
        /// <returns>Number of rows</returns>
        int GetCount();
        /// <summary>
        /// Returns the number of rows in the <typeparamref name="T"/> table by given conditions expression.
        /// </summary>
        /// <param name="predicate">Search condition</param>
        /// <returns>Number of rows</returns>
        int GetCount(Expression<Func<T, bool>> predicate);      

        /// <summary>
        /// Exposes the underlying Entity Framework context, so callers can run queries or saves
        /// outside this contract.
        /// </summary>
        DbContext GetDbContext();
    }

}
