using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;

namespace UtilsLib
{
    /// <summary>
    /// Undo and redo of a board's strokes. The board enqueues one item per stroke change and per
    /// selection move or resize; items that share an editing-operation count (one press of the
    /// pen or mouse) undo and redo together as one step.
    /// </summary>
    public class CommandStack
    {
        private List<CommandItem> undoItems = new List<CommandItem>();
        private List<CommandItem> redoItems = new List<CommandItem>();

        /// <summary>
        /// True while an undo or redo changes the strokes: the board's StrokesChanged handler
        /// then enqueues the change again, and Enqueue drops it.
        /// </summary>
        private bool replaying;

        public CommandStack(StrokeCollection strokes)
        {
            this.StrokeCollection = strokes;
        }

        public StrokeCollection StrokeCollection { get; private set; }

        /// <summary>
        /// A new change ends what could be redone.
        /// </summary>
        public void Enqueue(CommandItem item)
        {
            if (this.replaying)
                return;
            this.undoItems.Add(item);
            this.redoItems.Clear();
        }

        public void Undo()
        {
            Move(this.undoItems, this.redoItems, true);
        }

        public void Redo()
        {
            Move(this.redoItems, this.undoItems, false);
        }

        /// <summary>
        /// Takes the last step off one list, newest item first, and puts it on the other; the
        /// redo list is thereby in reverse order, so redo replays the step oldest first.
        /// </summary>
        private void Move(List<CommandItem> from, List<CommandItem> to, bool undo)
        {
            if (from.Count == 0)
                return;
            int step = from[from.Count - 1].EditingOperationCount;
            this.replaying = true;
            try
            {
                while (from.Count > 0 && from[from.Count - 1].EditingOperationCount == step)
                {
                    CommandItem item = from[from.Count - 1];
                    from.RemoveAt(from.Count - 1);
                    if (undo)
                        item.Undo();
                    else
                        item.Redo();
                    to.Add(item);
                }
            }
            finally
            {
                this.replaying = false;
            }
        }
    }

    /// <summary>
    /// One recorded change of the board's strokes.
    /// </summary>
    public abstract class CommandItem
    {
        protected CommandItem(CommandStack commandStack, int editingOperationCount)
        {
            this.CommandStack = commandStack;
            this.EditingOperationCount = editingOperationCount;
        }

        public CommandStack CommandStack { get; private set; }

        public int EditingOperationCount { get; private set; }

        public abstract void Undo();

        public abstract void Redo();
    }

    /// <summary>
    /// Strokes drawn, erased or swapped (a point erase removes a stroke and adds its pieces).
    /// </summary>
    public class StrokesAddedOrRemovedCI : CommandItem
    {
        private StrokeCollection added;
        private StrokeCollection removed;

        public StrokesAddedOrRemovedCI(CommandStack commandStack, InkCanvasEditingMode editingMode,
            StrokeCollection added, StrokeCollection removed, int editingOperationCount)
            : base(commandStack, editingOperationCount)
        {
            this.EditingMode = editingMode;
            this.added = added;
            this.removed = removed;
        }

        /// <summary>
        /// The board's mode when the change was made (Ink, erase, select).
        /// </summary>
        public InkCanvasEditingMode EditingMode { get; private set; }

        public override void Undo()
        {
            Swap(this.added, this.removed);
        }

        public override void Redo()
        {
            Swap(this.removed, this.added);
        }

        /// <summary>
        /// Stroke by stroke, so a stroke another step has already taken away or put back does not
        /// make StrokeCollection throw.
        /// </summary>
        private void Swap(StrokeCollection takeOut, StrokeCollection putBack)
        {
            StrokeCollection strokes = this.CommandStack.StrokeCollection;
            foreach (Stroke stroke in takeOut)
            {
                if (strokes.Contains(stroke))
                    strokes.Remove(stroke);
            }
            foreach (Stroke stroke in putBack)
            {
                if (!strokes.Contains(stroke))
                    strokes.Add(stroke);
            }
        }
    }

    /// <summary>
    /// Selected strokes moved or resized from oldRect to newRect.
    /// </summary>
    public class SelectionMovedOrResizedCI : CommandItem
    {
        private StrokeCollection selection;
        private Rect newRect;
        private Rect oldRect;

        public SelectionMovedOrResizedCI(CommandStack commandStack, StrokeCollection selection,
            Rect newRect, Rect oldRect, int editingOperationCount)
            : base(commandStack, editingOperationCount)
        {
            this.selection = selection;
            this.newRect = newRect;
            this.oldRect = oldRect;
        }

        public override void Undo()
        {
            this.selection.Transform(MapRect(this.newRect, this.oldRect), false);
        }

        public override void Redo()
        {
            this.selection.Transform(MapRect(this.oldRect, this.newRect), false);
        }

        /// <summary>
        /// The matrix that carries rectangle from onto rectangle to. A side of zero length keeps
        /// its scale at 1.
        /// </summary>
        private static Matrix MapRect(Rect from, Rect to)
        {
            double scaleX = from.Width > 0 ? to.Width / from.Width : 1.0;
            double scaleY = from.Height > 0 ? to.Height / from.Height : 1.0;
            Matrix m = Matrix.Identity;
            m.Translate(-from.Left, -from.Top);
            m.Scale(scaleX, scaleY);
            m.Translate(to.Left, to.Top);
            return m;
        }
    }
}
