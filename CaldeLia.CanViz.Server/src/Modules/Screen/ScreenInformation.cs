using System;
using System.Collections.Generic;
using System.Drawing;
using CaldeLia.CanViz.Data.Packets;
using CaldeLia.Drawing.Bitmap;

namespace CaldeLia.CanViz.Server.Modules.Screen {

    /// <summary>
    /// information on a screen area
    /// </summary>
    public class ScreenInformation {
        private readonly StatusModule statusmodule;
        private readonly uint[] checksums;
        private readonly int chunkwidth;
        private readonly ScreenChunk[] changedchunks;
        private readonly object changelock = new object();
        private readonly ScreenTaskList tasklist = new ScreenTaskList();
        private readonly object processedlock = new object();

        public ScreenInformation(int width, int height, int chunksize, StatusModule statusmodule) {
            this.statusmodule = statusmodule;
            chunkwidth = (int)Math.Ceiling((double)width / chunksize);
            int chunkheight = (int)Math.Ceiling((double)height / chunksize);
            checksums = new uint[chunkwidth * chunkheight];
            changedchunks = new ScreenChunk[chunkwidth * chunkheight];
            for(int chunky = 0; chunky < chunkheight; ++chunky) {

                for(int chunkx = 0; chunkx < chunkwidth; ++chunkx) {
                    int areawidth = Math.Min(chunksize, width - chunkx * chunksize);
                    int areaheight = Math.Min(chunksize, height - chunky * chunksize);
                    tasklist.AddTask(new CheckScreenTask(chunkx * chunksize, chunky * chunksize, areawidth, areaheight, chunkx, chunky, checksums, chunky * chunkwidth + chunkx, this));
                }
            }
        }

        /// <summary>
        /// gets id of the last frame that was send
        /// </summary>
        public int SentID { get; private set; }

        /// <summary>
        /// gets id of the last frame that was processed
        /// </summary>
        public int ProcessedID { get; private set; }

        public int UnprocessedFrames => SentID - ProcessedID;

        /// <summary>
        /// set the processed id of the last frame
        /// </summary>
        /// <param name="id">id of the frame that was processed</param>
        public void SetProcessed(int id) {
            lock(processedlock) {
                if(id <= ProcessedID || id > SentID)
                    return;
                if(id == SentID)
                    ProcessedID = SentID = 0;
                else
                    ProcessedID = id;
            }
        }

        /// <summary>
        /// adds a chunk for being sent
        /// </summary>
        /// <param name="chunk">chunk to send</param>
        public void ChangeChunk(ScreenChunk chunk) {
            lock(changelock)
                changedchunks[chunk.Y * chunkwidth + chunk.X] = chunk;
        }

        /// <summary>
        /// gets list of changed chunks to send
        /// </summary>
        public IEnumerable<ScreenChunk> ChangedChunks
        {
            get {
                lock(processedlock) {
                    if(UnprocessedFrames > 2)
                        yield break;

                    int chunkcount = 0;
                    for(int chunkindex = 0; chunkindex < changedchunks.Length; ++chunkindex) {
                        if(changedchunks[chunkindex] != null) {
                            lock(changelock) {
                                ++chunkcount;
                                yield return changedchunks[chunkindex];
                                changedchunks[chunkindex] = null;
                            }
                        }
                    }

                    if(chunkcount > 0)
                        ++SentID;
                }
            }
        }

        /// <summary>
        /// invalidates all chunks
        /// </summary>
        public void Invalidate() {
            for (int chunkindex = 0; chunkindex < checksums.Length; ++chunkindex)
                checksums[chunkindex] = 0;
            lock(processedlock)
                SentID = ProcessedID = 0;
        }

        /// <summary>
        /// updates screen information
        /// </summary>
        public void Update(Bitmap screen) {
            using(FastBitmap screenaccess = new FastBitmap(screen)) {
                tasklist.StartTasks(statusmodule, screenaccess);
            }
        }

    }
}
