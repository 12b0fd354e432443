// Stand-in for the Android platform's video content loading: only what the app needs. Not Android.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;

namespace Android.Media
{
    /// <summary>
    /// Lets ContentManager.Load&lt;Video&gt; work on DesktopGL, whose Video constructor throws. The
    /// loaded Video carries only what the app reads from it: FileName (the .mp4 beside the .xnb,
    /// relative to the content root, as AssetManager.OpenFd takes it) and Duration.
    /// </summary>
    public static class VideoContent
    {
        /// <summary>
        /// Registers the video reader for the reader name that video .xnb files carry. Call once at
        /// start, before any video is loaded. MonoGame already holds a creator for that name, which
        /// AddTypeCreator does not replace, so the entry is overwritten in its table.
        /// </summary>
        public static void Register()
        {
            var creators = (Dictionary<string, Func<ContentTypeReader>>)typeof(ContentTypeReaderManager)
                .GetField("typeCreators", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            creators["Microsoft.Xna.Framework.Content.VideoReader"] = () => new VideoReader();
        }

        private class VideoReader : ContentTypeReader<Video>
        {
            protected override Video Read(ContentReader input, Video existingInstance)
            {
                // Same fields, in the same order, as the pipeline's video writer.
                var fileName = input.ReadObject<string>();
                var duration = input.ReadObject<int>();
                var width = input.ReadObject<int>();
                var height = input.ReadObject<int>();
                var framesPerSecond = input.ReadObject<float>();
                var soundtrackType = input.ReadObject<int>();

                // Built without the constructor, so there is nothing to release: it counts as
                // disposed already, and the content manager's unload leaves it alone.
                var video = (Video)RuntimeHelpers.GetUninitializedObject(typeof(Video));
                GC.SuppressFinalize(video);
                typeof(Video).GetField("_disposed", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(video, true);
                var directory = Path.GetDirectoryName(input.AssetName);
                Set(video, nameof(Video.FileName), string.IsNullOrEmpty(directory) ? fileName : (directory + "/" + fileName).Replace('\\', '/'));
                Set(video, nameof(Video.Duration), TimeSpan.FromMilliseconds(duration));
                Set(video, nameof(Video.Width), width);
                Set(video, nameof(Video.Height), height);
                Set(video, nameof(Video.FramesPerSecond), framesPerSecond);
                Set(video, nameof(Video.VideoSoundtrackType), (VideoSoundtrackType)soundtrackType);
                return video;
            }

            private static void Set(Video video, string property, object value)
            {
                typeof(Video).GetProperty(property).SetValue(video, value);
            }
        }
    }
}
