// Stand-in for the Plugin.SimpleAudioPlayer package and the phone's sound device, neither of which
// can be had here. Load looks for the sound file in the Assets folder beside the running program
// and throws FileNotFoundException when it is missing; Play writes "Playing <file name>" to
// standard output, which is what a player hears here.
using System;
using System.IO;

namespace Plugin.SimpleAudioPlayer
{
    public interface ISimpleAudioPlayer : IDisposable
    {
        void Load(string fileName);

        void Play();

        void Stop();
    }

    public static class CrossSimpleAudioPlayer
    {
        public static ISimpleAudioPlayer CreateSimpleAudioPlayer()
        {
            return new ConsoleAudioPlayer();
        }
    }

    class ConsoleAudioPlayer : ISimpleAudioPlayer
    {
        string fileName;

        public void Load(string fileName)
        {
            if (!File.Exists(Path.Combine(AppContext.BaseDirectory, "Assets", fileName)))
            {
                throw new FileNotFoundException("No sound file " + fileName, fileName);
            }
            this.fileName = fileName;
        }

        public void Play()
        {
            Console.WriteLine("Playing " + fileName);
        }

        public void Stop()
        {
            // The sound ends with the line written by Play: there is no device to silence.
        }

        public void Dispose()
        {
            Stop();
        }
    }
}
