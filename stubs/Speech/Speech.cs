// Stand-in for the Azure Speech SDK (Microsoft.CognitiveServices.Speech), not the SDK: NuGet does
// not serve the package here and its cloud service cannot be reached. The recogniser listens to a
// stand-in microphone that the host's part feeds with what the learner says, as text, and answers
// RecognizedSpeech with that text unchanged, or NoMatch when nothing was said. No network.
using System;
using System.Threading.Tasks;
using Microsoft.CognitiveServices.Speech.Audio;

namespace Microsoft.CognitiveServices.Speech
{
    public enum ResultReason
    {
        NoMatch = 0,
        Canceled = 1,
        RecognizedSpeech = 3
    }

    public enum CancellationReason
    {
        Error = 1
    }

    public sealed class SpeechConfig
    {
        private SpeechConfig()
        {
        }

        public static SpeechConfig FromSubscription(string subscriptionKey, string region) => new SpeechConfig();
    }

    public sealed class SpeechRecognitionResult
    {
        internal SpeechRecognitionResult(ResultReason reason, string text)
        {
            Reason = reason;
            Text = text;
        }

        public ResultReason Reason { get; }

        public string Text { get; }
    }

    public sealed class CancellationDetails
    {
        private CancellationDetails()
        {
        }

        public CancellationReason Reason { get; private set; }

        public string ErrorDetails { get; private set; }

        // The stand-in's results are never cancelled: there is no service to fail.
        public static CancellationDetails FromResult(SpeechRecognitionResult result) =>
            new CancellationDetails { Reason = CancellationReason.Error, ErrorDetails = string.Empty };
    }

    public sealed class SpeechRecognizer : IDisposable
    {
        public SpeechRecognizer(SpeechConfig speechConfig)
        {
        }

        public Task<SpeechRecognitionResult> RecognizeOnceAsync()
        {
            string heard = Microphone.Take();
            return Task.FromResult(string.IsNullOrEmpty(heard)
                ? new SpeechRecognitionResult(ResultReason.NoMatch, string.Empty)
                : new SpeechRecognitionResult(ResultReason.RecognizedSpeech, heard));
        }

        public void Dispose()
        {
        }
    }
}

namespace Microsoft.CognitiveServices.Speech.Audio
{
    // The default microphone: one utterance, said by the host's part and heard once.
    internal static class Microphone
    {
        private static string said;

        internal static void Say(string words) => said = words;

        internal static string Take()
        {
            string words = said;
            said = null;
            return words;
        }
    }
}
