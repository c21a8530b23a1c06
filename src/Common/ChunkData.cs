namespace PrinoVex.Web.Common
{
    /// <summary>
    /// One chunk of a document sent to IDocumentProvider.WriteChunk.
    /// </summary>
    public class ChunkData
    {
        /// <summary>
        /// This chunk's bytes.
        /// </summary>
        public byte[] FileData { get; set; }

        /// <summary>
        /// Size of the whole file, not of this chunk.
        /// </summary>
        public long FileSize { get; set; }

        /// <summary>
        /// Position of this chunk, from 0.
        /// </summary>
        public int ChunkIndex { get; set; }

        /// <summary>
        /// Offset in the file of this chunk's last byte.
        /// </summary>
        public long EndOffset { get; set; }
    }
}
