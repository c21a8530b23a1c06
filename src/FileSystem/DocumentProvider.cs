/*
 * Stores document items in the file system layer. Setup tags the provider with the document
 * category. Reads and folder reads return page iterators that carry the provider's user and
 * authenticator, and writes go through the shared base file and folder writers. Every public
 * operation wraps a failure in a ProviderException carrying ErrorCode.Unknown and the original
 * exception. Chunked uploads arrive through the explicit IDocumentProvider methods: WriteChunk
 * appends each chunk to the file found by the item's numeric ID, or rewrites it in place when that
 * range was already written, while ReadChunk reports false.
 */
using System;
using System.Runtime.CompilerServices;
using PrinoVex.Web.Common;
using PrinoVex.Web.FileSystem.DataProvider.Model;

namespace PrinoVex.Web.FileSystem
{
    public class DocumentProvider : FileSystemBaseProvider<DocumentItem>, IDocumentProvider<DocumentItem>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override IProvider<DocumentItem> Initialize()
        {
            // The category is set before the base initialization runs, so it is already in place
            // when that runs; returning this lets setup be chained.
            CategoryType = CategoryType.Document;
            base.Initialize();
            return this;
        }

        public class DocumentIterator : BasePageIterator<DocumentItem>
        {
            /// <summary>
            /// Owning provider, whose user ID and authenticator are handed to the iterator at
            /// construction.
            /// </summary>
            private readonly DocumentProvider Context;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public DocumentIterator(DocumentProvider Context)
            {
                // The iterator gets the same user ID and authenticator as the provider that
                // creates it.
                this.Context = Context;
                this.UserEmailID = this.Context.UserEmailID;
                this.Authenticator = this.Context.Authenticator;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override IPageIterator<DocumentItem> Read(ProviderQuery ProviderQuery)
        {
            try
            {
                // The iterator is initialized with the query before it is returned, and a failure
                // in construction or initialization reaches the caller as a ProviderException
                // rather than the raw exception.
                var iterator = new DocumentIterator(this);
                iterator.Initialize(ProviderQuery);
                return iterator;
            }
            catch (Exception ex)
            {
                throw new ProviderException("Error getting document iterator", new Error(Common.ErrorCode.Unknown, ex));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private ProviderItem PrepareDocumentItem(ProviderItem SourceItem, FilesystemFile DestinationFileObj, object Object)
        {
            // Callback for WriteFile that builds the result only from the destination file record,
            // turning its numeric ID and parent ID into strings; the source item and the extra
            // object are not read.
            return new DocumentItem(UserEmailID, DestinationFileObj)
            {
                ItemID = DestinationFileObj.ID.ToString(),
                ItemName = DestinationFileObj.Name,
                ParentItemID = DestinationFileObj.ParentID.ToString()
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override DocumentItem Write(DocumentItem Item)
        {
            try
            {
                // Documents keep the item's name unchanged and pass an empty string where the
                // email provider passes the item's content; the base writer's result is cast back
                // to DocumentItem.
                return (DocumentItem)WriteFile(Item, Item.ItemName, "", PrepareDocumentItem);
            }
            catch (Exception ex)
            {
                throw new ProviderException("Error writing document", new Error(Common.ErrorCode.Unknown, ex));
            }
        }

        /// <summary>
        /// Folder counterpart of DocumentIterator, built the same way from the provider.
        /// </summary>
        public class FolderIterator : BasePageIterator<FolderItem>
        {
            private readonly DocumentProvider Context;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public FolderIterator(DocumentProvider Context)
            {
                this.Context = Context;
                this.UserEmailID = this.Context.UserEmailID;
                this.Authenticator = this.Context.Authenticator;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override IPageIterator<FolderItem> ReadFolder(ProviderQuery ProviderQuery)
        {
            try
            {
                // Same pattern as Read: the iterator is created, initialized with the query and
                // returned, with failures wrapped.
                var iterator = new FolderIterator(this);
                iterator.Initialize(ProviderQuery);
                return iterator;
            }
            catch (Exception ex)
            {
                throw new ProviderException("Error getting document folder iterator", new Error(Common.ErrorCode.Unknown, ex));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override FolderItem WriteFolder(FolderItem Item)
        {
            try
            {
                // Folder writing is passed to the base class unchanged; only the error wrapping is
                // added here.
                return base.WriteFolder(Item);
            }
            catch (Exception ex)
            {
                throw new ProviderException("Error wrirting document folder", new Error(Common.ErrorCode.Unknown, ex));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        bool IDocumentProvider<DocumentItem>.ReadChunk(DocumentItem DocumentItem, ref ChunkData ChunkData)
        {
            // Chunk reads are not served here: the call returns false without touching the item or
            // the chunk data.
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        bool IDocumentProvider<DocumentItem>.WriteChunk(DocumentItem DocumentItem, ref ChunkData ChunkData)
        {
            try
            {
                bool isFileReDownload = false;
                // ItemID must parse as a long, otherwise long.Parse throws and the caller gets a
                // ProviderException; the lookup runs even for empty chunks.
                var fileObj = FileSystemRepo.FileRepo.GetByID(long.Parse(DocumentItem.ItemID));
                // A zero FileSize counts as success with nothing written, whether or not a file
                // record exists.
                if (ChunkData.FileSize == 0)
                {
                    return true;
                }

                // When no file record matches the ID, execution falls through to return false.
                if (fileObj != null)
                {
                    // The loop ends after a write succeeds. An exception inside it, such as the
                    // file being locked, is retried after a short wait; the fifth one is thrown.
                    int attempts = 0;
                    while (true)
                    {
                        try
                        {
                            using (var fs = System.IO.File.Open(fileObj.Path, System.IO.FileMode.Append))
                            {
                                // A file already longer than EndOffset means this chunk's range
                                // was written before, so nothing is appended and the chunk is
                                // rewritten at its position below. For example, with EndOffset
                                // 8191 a file of 8192 bytes marks the chunk as resent, while a
                                // file of 4096 bytes gets it appended.
                                if (fs.Length > ChunkData.EndOffset)
                                {
                                    isFileReDownload = true;
                                }
                                else
                                {
                                    // Append mode puts the write at the current end of the file,
                                    // so chunks that arrive in order build the file one after
                                    // another.
                                    fs.Write(ChunkData.FileData, 0, ChunkData.FileData.Length);
                                }
                            }

                            if (isFileReDownload)
                            {
                                // The file is reopened in Open mode because a stream opened for
                                // Append cannot seek back before its original end.
                                using (var fs = System.IO.File.Open(fileObj.Path, System.IO.FileMode.Open))
                                {
                                    // For a resent chunk the bytes are written from the chunk's
                                    // first byte, or from the start when ChunkIndex is 0. For
                                    // example, a 4096-byte chunk with EndOffset 8191 starts at
                                    // byte 4096.
                                    long offset = ChunkData.ChunkIndex > 0 ? ChunkData.EndOffset - ChunkData.FileData.Length + 1 : 0;
                                    fs.Seek(offset, System.IO.SeekOrigin.Begin);
                                    fs.Write(ChunkData.FileData, 0, ChunkData.FileData.Length);
                                }
                            }

                            break;
                        }
                        catch (Exception)
                        {
                            if (++attempts == 5)
                            {
                                throw;
                            }
                            System.Threading.Thread.Sleep(100);
                        }
                    }

                    return true;
                }
            }
            catch (Exception ex)
            {
                // Parse and lookup errors, and the fifth failed file attempt, all end up here
                // wrapped with ErrorCode.Unknown.
                throw new ProviderException("Error wrirting document chunck", new Error(Common.ErrorCode.Unknown, ex));
            }
            return false;
        }
    }
}
