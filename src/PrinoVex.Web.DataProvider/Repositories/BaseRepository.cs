/*
 * Provides generic read, count, insert, update and delete operations for any BaseEntity type. Each
 * operation gets a context from the virtual GetDbContext, which a subclass overrides to choose the
 * database. Every call opens a new context, so nothing is shared between calls, and each write
 * method commits its own SaveChanges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Microsoft.EntityFrameworkCore;
using PrinoVex.Web.DataProvider.Model;
using PrinoVex.Web.DataProvider.Model.Migration;

namespace PrinoVex.Web.DataProvider.Repositories
{
    public abstract class BaseRepository<T> : IBaseRepository<T> where T : BaseEntity
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual IEnumerable<T> GetAll()
        {
            // The query is deferred and runs against this call's context only when the caller
            // enumerates it.
            return GetDbContext().Set<T>().AsNoTracking();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual IEnumerable<T> Search(Expression<Func<T, bool>> predicate)
        {
            return GetDbContext().Set<T>().Where(predicate).AsNoTracking();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual bool GetExists(Expression<Func<T, bool>> predicate)
        {
            // Any makes EF Core send an existence query rather than loading the matching rows.
            return GetDbContext().Set<T>().Where(predicate).AsNoTracking().Any();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Insert(IEnumerable<T> entityList)
        {
            var dataContext = GetDbContext();
            dataContext.Set<T>().AddRange(entityList);
            // AddRange and SaveChanges share one context, so the whole list is committed by a
            // single SaveChanges call.
            dataContext.SaveChanges();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Insert(T entity)
        {
            var dataContext = GetDbContext();
            dataContext.Set<T>().Add(entity);
            dataContext.SaveChanges();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Delete(T entity)
        {
            var dataContext = GetDbContext();
            dataContext.Set<T>().Remove(entity);
            dataContext.SaveChanges();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Delete(List<T> entityList)
        {
            var dataContext = GetDbContext();
            dataContext.Set<T>().RemoveRange(entityList);
            dataContext.SaveChanges();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Update(T entity)
        {
            var dataContext = GetDbContext();
            // Setting the state attaches an untracked entity and marks all of its properties
            // modified, so every column is written, not only the changed ones.
            dataContext.Entry(entity).State = EntityState.Modified;
            dataContext.SaveChanges();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Update(List<T> entityList)
        {
            var dataContext = GetDbContext();
            dataContext.Set<T>().UpdateRange(entityList);
            dataContext.SaveChanges();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual int GetCount()
        {
            var dataContext = GetDbContext();
            return dataContext.Set<T>().Count();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual int GetCount(Expression<Func<T, bool>> predicate)
        {
            var dataContext = GetDbContext();
            // The predicate is translated into the database's count query instead of counting
            // loaded rows in memory.
            return dataContext.Set<T>().Where(predicate).Count();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public T GetByID(long id)
        {
            var dataContext = GetDbContext();
            // Gives null when no row has the ID; the returned entity is detached, so it must go
            // through Update or Delete to change it.
            return dataContext.Set<T>().Where(Entity => Entity.ID == id).AsNoTracking().FirstOrDefault();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual DbContext GetDbContext()
        {
            // Subclasses must override this, because with the null default every method above
            // fails on its first use of the context.
            return null;
        }
    }
}
