// Stand-in for MonoGame's Video and VideoPlayer, which throw NotImplementedException on DesktopGL.
// No decoder is here: a Video holds one still frame, and the player hands that frame out while it
// plays or is paused, and none once stopped.
using System;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Media
{
    /// <summary>
    /// A video of one still frame.
    /// </summary>
    public sealed class Video
    {
        Texture2D frame;

        public Video(Texture2D frame)
        {
            this.frame = frame;
        }

        internal Texture2D Frame
        {
            get { return frame; }
        }
    }

    /// <summary>
    /// Plays a Video: moves its state as XNA's player does and hands out its frame.
    /// </summary>
    public sealed class VideoPlayer : IDisposable
    {
        Video video;
        MediaState state = MediaState.Stopped;

        public MediaState State
        {
            get { return state; }
        }

        public bool IsLooped { get; set; }

        public void Play(Video video)
        {
            this.video = video;
            state = MediaState.Playing;
        }

        public void Pause()
        {
            if (state == MediaState.Playing)
                state = MediaState.Paused;
        }

        public void Resume()
        {
            if (state == MediaState.Paused)
                state = MediaState.Playing;
        }

        /// <summary>
        /// The frame to draw, or null once stopped.
        /// </summary>
        public Texture2D GetTexture()
        {
            return (state == MediaState.Stopped) ? null : video.Frame;
        }

        public void Dispose()
        {
            state = MediaState.Stopped;
            video = null;
        }
    }
}
