/*
 * Maps provider items onto a per-user directory tree under the authenticator's root path and keeps
 * a repository record for each folder and file it writes. SetAuthenticator has to run first,
 * because it builds the repository that RootFolder, WriteFolder and WriteFile all query.
 * RootFolder loads or creates the category root (RootPath, separator, CategoryType) through
 * CreateRootFolder. CreateRootFolder itself goes through WriteFolder with a null root. Both
 * writers find the parent through its record and fall back to the category root. When a name is
 * already taken on disk, they either reuse a matching record or build a new name with a counter.
 */
using PrinoVex.Web.Common;
using PrinoVex.Web.FileSystem.DataProvider.Model;
using PrinoVex.Web.FileSystem.DataProvider.Repositories;
using System;
using System.IO;
using System.Linq;
namespace PrinoVex.Web.FileSystem
{
    public abstract class FileSystemBaseProvider<T> : BaseProvider<T> where T : ProviderItem
    {
        #region Members

        /// <summary>
        /// Sentinel ItemID for the category root: WriteFolder(FolderItem) sends it to
        /// CreateRootFolder, and the two-argument WriteFolder never adds a counter for it.
        /// </summary>
        public const string ROOT_FOLDER_ID = "ROOT";

        /// <summary>
        /// Set by derived providers; it names the root directory, is stored on every folder record,
        /// and filters the lookup for an existing folder.
        /// </summary>
        public CategoryType CategoryType { get; protected set; }
        /// <summary>
        /// Example: an authenticator root of "c:\Migration" and user "a@b" give "c:\Migration\a@b"
        /// on Windows.
        /// </summary>
        public string RootPath
        {
            get
            {
                return FileSystem.Authenticator.RootPath + Path.DirectorySeparatorChar + UserEmailID;
            }
        }
        /// <summary>
        /// Cached category root record, filled only by CreateRootFolder; it stays null until
        /// RootFolder is first read.
        /// </summary>
        FilesystemFolder m_RootFolder = null;
        /// <summary>
        /// The first read goes to the repository and may create the directory, so FileSystemRepo
        /// must already be set; the writers below still test the result for null.
        /// </summary>
        public FilesystemFolder RootFolder
        {
            get
            {
                if (m_RootFolder == null)
                {
                    CreateRootFolder();
                }
                return m_RootFolder;
            }
        }
        /// <summary>
        /// RootPath with one more "Users" segment.
        /// </summary>
        public string UsersRootPath
        {
            get
            {
                return FileSystem.Authenticator.RootPath + Path.DirectorySeparatorChar + UserEmailID + Path.DirectorySeparatorChar + "Users";
            }
        }

        /// <summary>
        /// Built in SetAuthenticator for the UserEmailID then in effect; null before that call.
        /// </summary>
        public IFileSystemRepository FileSystemRepo;

        #endregion

        #region Functions : Public

        /// <summary>
        /// Base setup runs first, then the repository is rebuilt, replacing any earlier one.
        /// </summary>
        public override IProvider<T> SetAuthenticator(IAuthenticator Authenticator)
        {
            base.SetAuthenticator(Authenticator);
            FileSystemRepo = new FileSystemRepository(UserEmailID);
            return this;
        }

        /// <summary>
        /// CreateRootFolder returns null when the root record already exists; any other item is
        /// written under the cached RootFolder.
        /// </summary>
        public override FolderItem WriteFolder(FolderItem Item)
        {
            if (Item.ItemID == ROOT_FOLDER_ID)
            {
                return CreateRootFolder();
            }
            return WriteFolder(Item, RootFolder);
        }

        /// <summary>
        /// The parameter hides the RootFolder property, so CreateRootFolder can pass null without
        /// re-entering the lazy getter; a null root means the path starts at RootPath.
        /// </summary>
        public FolderItem WriteFolder(FolderItem Item, FilesystemFolder RootFolder)
        {
            var ItemPath = RootFolder == null ? RootPath : RootFolder.Path;
            string FolderPath = null;
            FilesystemFolder folder = null;
            string FolderName = Item.ItemName;
            try
            {
                FilesystemFolder folderParent = null;
                // A ParentItemID with no matching record falls back to RootFolder, which then also
                // becomes the record's ParentID.
                if (!string.IsNullOrWhiteSpace(Item.ParentItemID))
                {
                    folderParent = FileSystemRepo.FolderRepo.GetByID(Item.ParentItemID);
                    if (folderParent == null)
                    {
                        folderParent = RootFolder;
                    }
                    if (folderParent != null)
                    {
                        ItemPath = folderParent.Path;
                    }
                }
                FolderPath = CombineChildPath(ItemPath, FolderName);
                if (!Directory.Exists(FolderPath))
                {
                    Directory.CreateDirectory(FolderPath);
                }
                else
                {
                    // The directory already exists, so a record of this category with the same
                    // SourceID means this item was written before and is reused as is. A category
                    // root's directory with no such record is taken over as it is.
                    folder = FileSystemRepo.FolderRepo.Search(f => f.SourceID == Item.ItemID && f.CategoryType == CategoryType).FirstOrDefault();
                    // The same-named records (compared without case) under the same parent are
                    // counted, and Helper builds a distinct name from that count. Example: two
                    // existing "inbox" records under parent 5 give a count of 2. That directory is
                    // then created.
                    if (folder == null && Item.ItemID != ROOT_FOLDER_ID)
                    {
                        var folderCount = FileSystemRepo.FolderRepo.GetCount(
                                            f => f.SourceName.ToLower() == Item.ItemName.ToLower()
                                                      && f.ParentID.ToString() == Item.ParentItemID
                                        );

                        FolderName = Helper.PrepareFileFolderNameWithCounter(FolderName, folderCount);
                        FolderPath = CombineChildPath(ItemPath, FolderName);
                        Directory.CreateDirectory(FolderPath);
                    }
                }
                // A record is inserted only when none was reused; ParentID 0 means no parent
                // record. TrimStart treats the string as a set of characters, so every leading
                // backslash and question mark is removed from the stored path.
                if (folder == null)
                {
                    folder = new FilesystemFolder
                    {
                        Name = FolderName,
                        SourceName = Item.ItemName,
                        SourceID = Item.ItemID,
                        SourceParentID = Item.ParentItemID,
                        CategoryType = CategoryType,
                        Path = FolderPath.TrimStart(@"\\?\".ToCharArray()),
                        ParentID = folderParent == null ? 0 : folderParent.ID,
                        CreatedOn = DateTime.Now,
                        ModifiedOn = DateTime.Now,
                    };
                    FileSystemRepo.FolderRepo.Insert(folder);
                }

                // ItemID is the record's database ID, so a later write that names it as
                // ParentItemID resolves through GetByID.
                return new FolderItem(UserEmailID, folder)
                {
                    ItemID = folder.ID.ToString(),
                    ItemName = folder.Name,
                    Path = folder.Path,
                    ParentItemID = folder.ParentID.ToString()
                };
            }
            catch (Exception ex)
            {
                // Every failure, including a name rejected by CombineChildPath, is wrapped in the
                // same ProviderException.
                throw new ProviderException(
                    "Error creating folder",
                    new Error(ErrorCode.ItemToWriteIsNull, ex)
                );
            }
        }

        /// <summary>
        /// Resolves the parent the same way as WriteFolder and writes FileContent to disk. The
        /// delegate builds the result from Item, the reused or new record, and Item.Item.
        /// </summary>
        public ProviderItem WriteFile(ProviderItem Item, string FileName, string FileContent, PrepareItem PrepareItem)
        {
            var ItemPath = RootFolder == null ? RootPath : RootFolder.Path;
            string FilePath = null;
            FilesystemFile file = null;
            try
            {
                FilesystemFolder parent = null;
                if (!string.IsNullOrWhiteSpace(Item.ParentItemID))
                {
                    parent = FileSystemRepo.FolderRepo.GetByID(Item.ParentItemID);
                    if (parent == null)
                    {
                        parent = RootFolder;
                    }
                    if (parent != null)
                    {
                        ItemPath = parent.Path;
                    }
                }
                FilePath = CombineChildPath(ItemPath, FileName);
                if (!File.Exists(FilePath))
                {
                    File.WriteAllText(FilePath, FileContent);
                }
                else
                {
                    // Calendar files are matched by parent folder ID and other files by SourceID.
                    if (Item is CalendarItem)
                    {
                        file = FileSystemRepo.FileRepo.Search(f => f.ParentID.ToString() == Item.ParentItemID).FirstOrDefault();
                    }
                    else
                    {
                        file = FileSystemRepo.FileRepo.Search(f => f.SourceID == Item.ItemID).FirstOrDefault();
                    }
                    
                    if (file == null)
                    {
                        // sleep for a while expecting cood might be currently executing PrepareFile
                        // if still file is not there only consider it duplicate
                        System.Threading.Thread.Sleep(100);
                        // This retry matches by SourceID for calendar items as well.
                        file = FileSystemRepo.FileRepo.Search(f => f.SourceID == Item.ItemID ).FirstOrDefault();
                    }
                    // Same counter scheme as for folders: same-named records under the same parent
                    // decide the new name.
                    if (file == null)
                    {
                        var fileCount = FileSystemRepo.FileRepo.GetCount(
                                            f => f.SourceName.ToLower() == Item.ItemName.ToLower()
                                                      && f.ParentID.ToString() == Item.ParentItemID
                                        );

                        FileName = Helper.PrepareFileFolderNameWithCounter(FileName, fileCount);
                        FilePath = CombineChildPath(ItemPath, FileName);
                        File.WriteAllText(FilePath, FileContent);
                    }
                    else
                    {
                        // A file with a matching record is overwritten at the record's own path,
                        // which may carry a counter, and no new record is inserted. A calendar's
                        // record is matched by parent, and its content was read from FilePath.
                        File.WriteAllText(Item is CalendarItem ? FilePath : file.Path, FileContent);
                    }
                }
                // The category comes from the delegate's Target, not this provider's CategoryType.
                // IsEOF is false for partial data, and SourceParentID holds the parent's SourceID.
                if (file == null)
                {
                    file = new FilesystemFile
                    {
                        Name = FileName,
                        SourceName = Item.ItemName,
                        SourceID = Item.ItemID,
                        SourceParentID = parent == null ? null : parent.SourceID, //folder collectionid
                        CategoryType = GetCategoryType(PrepareItem.Target),
                        Path = FilePath.TrimStart(@"\\?\".ToCharArray()),
                        ParentID = parent == null ? 0 : parent.ID,
                        IsEOF = !Item.IsPartialData,
                        CreatedOn = DateTime.Now,
                        ModifiedOn = DateTime.Now,
                        Size = Item.SizeEstimate,
                    };
                    FileSystemRepo.FileRepo.Insert(file);
                }
                // Called whether the record was reused or just inserted.
                return PrepareItem(Item, file, Item.Item);
            }
            catch (Exception ex)
            {
                throw new ProviderException(
                    "Error creating file",
                    new Error(ErrorCode.ItemToWriteIsNull, ex)
                );
            }
        }

        /// <summary>
        /// GetCategoryType inspects the Target of the delegate instance passed to WriteFile.
        /// </summary>
        public delegate ProviderItem PrepareItem(ProviderItem SourceItem, FilesystemFile DestinationFileObj, object Object);

        #endregion

        #region Functions : Private

        /// <summary>
        /// Plain concatenation with the platform separator: ("C:\Data", "Inbox") gives
        /// "C:\Data\Inbox" on Windows.
        /// </summary>
        private static string CombineChildPath(string ParentPath, string Name)
        {
            // Names holding a path separator, or made only of spaces and dots, are rejected; an
            // empty name is let through and yields a path ending in a separator.
            if (!string.IsNullOrEmpty(Name)
                && (Name.IndexOfAny(new[] { '\\', '/' }) >= 0 || Name.TrimEnd(' ', '.').Length == 0))
            {
                throw new ArgumentException("Invalid file or folder name: " + Name);
            }
            return ParentPath + Path.DirectorySeparatorChar + Name;
        }

        /// <summary>
        /// Target is tested against three provider types in turn; anything else, null included,
        /// maps to Calendar.
        /// </summary>
        private CategoryType GetCategoryType(object Target)
        {
            if (Target is DocumentProvider)
            {
                return CategoryType.Document;
            }
            else if (Target is ContactProvider)
            {
                return CategoryType.Contact;
            }
            else if (Target is EmailProvider)
            {
                return CategoryType.Email;
            }
            return CategoryType.Calendar;
        }

        /// <summary>
        /// Looks up the root record by its full path. If the record is missing, it writes the root
        /// through WriteFolder and then reloads the record into m_RootFolder. It returns the
        /// FolderItem only when it created one, and null when the record already existed.
        /// </summary>
        protected FolderItem CreateRootFolder()
        {
            FolderItem rootFolder = null;
            var path = RootPath + Path.DirectorySeparatorChar + CategoryType.ToString();
            m_RootFolder = FileSystemRepo.FolderRepo.GetByPath(path);
            if (m_RootFolder == null)
            {
                rootFolder = WriteFolder(new FolderItem(UserEmailID, null)
                {
                    ItemName = CategoryType.ToString(),
                    ItemID = ROOT_FOLDER_ID,
                }, null);
                m_RootFolder = FileSystemRepo.FolderRepo.GetByPath(path);
            }

            return rootFolder;
        }
        #endregion
    }
}
