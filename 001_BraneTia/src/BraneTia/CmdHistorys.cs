using System.Collections.Generic;
using System.Windows.Controls;

namespace BraneTia
{
    /// <summary>
    /// One undoable change of a DesignerItem on a DesignerCanvas: a move or a resize, which keeps
    /// the place or size the item had before, or a deletion.
    /// </summary>
    public class CmdHistoryItem
    {
        public enum CMDTYPE
        {
            MOVE,
            RESIZE,
            DELETE
        }

        private CMDTYPE type;
        private DesignerCanvas canvas;
        private DesignerItem item;
        // Left/top for MOVE, width/height for RESIZE. Undo and Redo swap them with the item's own
        // values, so the entry always holds the state to go back (or forward) to.
        private double x;
        private double y;

        public CmdHistoryItem(CMDTYPE type, DesignerCanvas canvas, DesignerItem item, double x, double y)
        {
            this.type = type;
            this.canvas = canvas;
            this.item = item;
            this.x = x;
            this.y = y;
        }

        public void Undo()
        {
            if (type == CMDTYPE.DELETE)
            {
                // The removed item comes back with its handlers still attached.
                canvas.Children.Add(item);
                if (canvas.ChildAdded != null)
                    canvas.ChildAdded(canvas, item);
            }
            else
                Swap();
        }

        public void Redo()
        {
            if (type == CMDTYPE.DELETE)
            {
                item.IsSelected = false;
                canvas.SelectedItems.Remove(item);
                canvas.ChildRemove(item);
            }
            else
                Swap();
        }

        private void Swap()
        {
            double ox, oy;
            if (type == CMDTYPE.MOVE)
            {
                ox = Canvas.GetLeft(item);
                oy = Canvas.GetTop(item);
                Canvas.SetLeft(item, x);
                Canvas.SetTop(item, y);
                if (item.MovedEvent != null)
                    item.MovedEvent(item, x, y);
            }
            else
            {
                ox = item.Width;
                oy = item.Height;
                item.Width = x;
                item.Height = y;
                if (item.SizedEvent != null)
                    item.SizedEvent(item, x, y);
            }
            x = ox;
            y = oy;
        }
    }

    /// <summary>
    /// Undo and redo history of a DesignerCanvas. Entries before the current position can be
    /// undone, the ones after it redone; recording a new entry drops the ones that could be redone.
    /// </summary>
    public class CmdHistorys
    {
        private List<CmdHistoryItem> items = new List<CmdHistoryItem>();
        private int current;

        public void AddHistory(CmdHistoryItem.CMDTYPE type, DesignerCanvas canvas, DesignerItem di, double oldx, double oldy)
        {
            items.RemoveRange(current, items.Count - current);
            items.Add(new CmdHistoryItem(type, canvas, di, oldx, oldy));
            current = items.Count;
        }

        /// <summary>
        /// For DELETE, which needs no earlier place or size.
        /// </summary>
        public void AddHistory(CmdHistoryItem.CMDTYPE type, DesignerCanvas canvas, DesignerItem di)
        {
            AddHistory(type, canvas, di, 0, 0);
        }

        public void Undo()
        {
            if (current > 0)
                items[--current].Undo();
        }

        public void Redo()
        {
            if (current < items.Count)
                items[current++].Redo();
        }
    }
}
