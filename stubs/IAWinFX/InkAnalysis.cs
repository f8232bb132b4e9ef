// Stand-in for the Tablet PC ink analysis (IAWinFX), an operating-system handwriting recognizer these
// machines lack: only the types and members EduPen7's DrawingCanvas.GetStrokesText uses. No recognizer
// is installed, so the recognizer list is empty and analysis fails, and the caller's own
// "No recognizer supported" path runs.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace System.Windows.Ink
{
    [Flags]
    public enum AnalysisModes
    {
        AutomaticReconciliationEnabled = 1
    }

    public class InkRecognizer
    {
        private readonly int[] languages;

        internal InkRecognizer(int[] languages)
        {
            this.languages = languages;
        }

        public int[] GetLanguages()
        {
            return (int[])languages.Clone();
        }
    }

    public class InkRecognizerCollection : ReadOnlyCollection<InkRecognizer>
    {
        internal InkRecognizerCollection(IList<InkRecognizer> recognizers)
            : base(recognizers)
        {
        }
    }

    public class AnalysisStatus
    {
        internal AnalysisStatus(bool successful, string warnings)
        {
            Successful = successful;
            Warnings = warnings;
        }

        public bool Successful { get; private set; }

        public string Warnings { get; private set; }
    }

    public class InkAnalyzer : IDisposable
    {
        private readonly StrokeCollection strokes = new StrokeCollection();
        private readonly Dictionary<Stroke, int> languageIds = new Dictionary<Stroke, int>();
        private readonly InkRecognizerCollection recognizers =
            new InkRecognizerCollection(new List<InkRecognizer>());

        public AnalysisModes AnalysisModes { get; set; }

        /// <summary>
        /// The installed recognizers, highest priority first; none are installed here.
        /// </summary>
        public InkRecognizerCollection GetInkRecognizersByPriority()
        {
            return recognizers;
        }

        public void AddStrokes(StrokeCollection strokesToAdd)
        {
            strokes.Add(strokesToAdd);
        }

        public void SetStrokesLanguageId(StrokeCollection strokesToSet, int languageId)
        {
            foreach (Stroke stroke in strokesToSet)
                languageIds[stroke] = languageId;
        }

        /// <summary>
        /// Analysis needs a recognizer, and none is installed.
        /// </summary>
        public AnalysisStatus Analyze()
        {
            throw new InvalidOperationException("No ink recognizer is installed.");
        }

        public string GetRecognizedString()
        {
            return "";
        }

        public void Dispose()
        {
            strokes.Clear();
            languageIds.Clear();
        }
    }
}
