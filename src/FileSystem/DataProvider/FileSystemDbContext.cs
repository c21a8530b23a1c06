/*
 * Opens a per-user SQLite database kept in a folder named by the user's email under
 * Authenticator.RootPath, creating the folder and schema on first use. The constructor sets
 * DataBaseFileName before touching Database, because EF Core calls OnConfiguring lazily and reads
 * that field there. Change tracking is turned off, so queried entities are untracked. If the table
 * has no User row, one is added for the email, and the first row becomes CurrentUser.
 */
using Microsoft.EntityFrameworkCore;
using PrinoVex.Web.FileSystem.DataProvider.Model;
using System;
using System.IO;
using System.Linq;

namespace PrinoVex.Web.FileSystem.DataProvider
{
    public class FileSystemDbContext : DbContext
    {
        readonly string DataBaseFileName;

        DbSet<FilesystemFile> File { get; set; }

        DbSet<FilesystemFolder> Folder { get; set; }

        DbSet<User> User { get; set; }

        public readonly User CurrentUser;

        public FileSystemDbContext(string UserEmail)
        {
            DataBaseFileName = GetUserDatabasePath(UserEmail);
            this.Database.EnsureCreated();
            this.ChangeTracker.AutoDetectChangesEnabled = false;
            this.ChangeTracker.QueryTrackingBehavior = QueryTrackingBehavior.NoTracking;
            // Only an empty database gets a User row, so an existing database keeps its stored row
            // whatever email is passed.
            if (User.Count() == 0)
            {
                User.Add(new User() { SourceEmailID = UserEmail });
                this.SaveChanges();
            }
            CurrentUser = User.FirstOrDefault();
        }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            optionsBuilder.UseSqlite("Filename=" + DataBaseFileName);
            base.OnConfiguring(optionsBuilder);
        }

        static string GetUserDatabasePath(string UserEmail)
        {
            var DBPath = Authenticator.RootPath + Path.DirectorySeparatorChar + UserEmail;
            if (!Directory.Exists(DBPath))
            {
                Directory.CreateDirectory(DBPath);
            }
            // For root R and email E this returns R/E/Backup.db, using the platform separator.
            return DBPath + Path.DirectorySeparatorChar + "Backup.db";
        }
    }
}
