using System;
using Microsoft.FSharp.Collections;

namespace UrlDownLoader
{
    public static partial class WebTools
    {
        /// <summary>
        /// Progress of the running operation. The operations write it, often from a pool thread,
        /// and the main window's timer reads it on the UI thread.
        /// </summary>
        [Serializable]
        public class StatusStripValues
        {
            public bool OperationCompleted { get; set; }
            public bool OperationTerminated { get; set; }
            public string StatusLabelValue { get; set; }
            public int MaxCount { get; set; }
            public int CurCount { get; set; }
            public int ProgressBarValue { get; set; }
            public FSharpList<Tuple<string, string>> ListErrors { get; set; }

            public StatusStripValues()
            {
                Reset();
            }

            /// <summary>
            /// Back to the start: nothing completed or terminated, no text, no progress, no errors.
            /// </summary>
            public void Reset()
            {
                OperationCompleted = false;
                OperationTerminated = false;
                StatusLabelValue = string.Empty;
                MaxCount = 0;
                CurCount = 0;
                ProgressBarValue = 0;
                ListErrors = FSharpList<Tuple<string, string>>.Empty;
            }
        }

        /// <summary>
        /// The long operations of the main window, as an F# union of cases without fields: each
        /// value has its Tag, and Tags holds the constants to compare it with.
        /// </summary>
        [Serializable]
        public sealed class Operation
        {
            public static class Tags
            {
                public const int None = 0;
                public const int BrowseAll = 1;
                public const int DownloadAll = 2;
                public const int AddChildNodes = 3;
                public const int ReplaceAll = 4;
            }

            private Operation(int tag)
            {
                Tag = tag;
            }

            public int Tag { get; }

            public static Operation None { get; } = new Operation(Tags.None);
            public static Operation BrowseAll { get; } = new Operation(Tags.BrowseAll);
            public static Operation DownloadAll { get; } = new Operation(Tags.DownloadAll);
            public static Operation AddChildNodes { get; } = new Operation(Tags.AddChildNodes);
            public static Operation ReplaceAll { get; } = new Operation(Tags.ReplaceAll);
        }
    }
}
