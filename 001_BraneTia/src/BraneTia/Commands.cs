/*
 * Declares the application's routed UI commands as shared static instances, split into view
 * commands (pages, files, config window, locale, window and board options, popup menu) and edit
 * commands (ordering, flipping, cloning, deleting and adding board items, plus direct events and
 * video capture). WPF matches a command source to a CommandBinding by the identity of the command
 * object. So a button, menu item or key binding and the handler that serves it must both refer to
 * the same static field here.
 */
namespace BraneTia
{
	using System.Runtime;

	using System.Drawing.Design;
	using System.Windows;
	using System.Windows.Ink;
	using System.Windows.Input;
	using System.Windows.Controls;


	using UtilsLib;
	using SomeTools.Utils;

	public static class Commands
	{
		/// <summary>
		/// Each field is built with the parameterless RoutedUICommand constructor, so its Text and
		/// Name are empty and it has no input gestures. Any label or shortcut must come from the
		/// place that uses the command.
		/// </summary>
		public static readonly RoutedUICommand MyCommand = new RoutedUICommand();

		#region view commands
		/// <summary>
		/// Page, file and window-level commands. Each is a single read-only instance for the whole
		/// process.
		/// </summary>
		public static readonly RoutedUICommand NewPageCmd = new RoutedUICommand();
		public static readonly RoutedUICommand GoPrevPageCmd = new RoutedUICommand();
		public static readonly RoutedUICommand GoNextPageCmd = new RoutedUICommand();
		public static readonly RoutedUICommand SavePageCmd = new RoutedUICommand();
		public static readonly RoutedUICommand SaveToNewPageCmd = new RoutedUICommand();
		public static readonly RoutedUICommand OpenLastFileCmd = new RoutedUICommand();
		public static readonly RoutedUICommand ShowConfigWindowCmd = new RoutedUICommand();
		public static readonly RoutedUICommand SelectLocaleCmd = new RoutedUICommand();

		/// <summary>
		/// These three commands concern the main window and the board rather than page navigation.
		/// </summary>
		public static readonly RoutedUICommand AlwaysTopMostWindowCmd = new RoutedUICommand();
		public static readonly RoutedUICommand ChangeBoardBgImageCmd = new RoutedUICommand();
		public static readonly RoutedUICommand RequestPopupMenuCmd = new RoutedUICommand();
		#endregion

		#region edit commands
		/// <summary>
		/// Commands that act on the current selection on the board: z-order changes, flips,
		/// cloning, deletion and maximizing.
		/// </summary>
		public static readonly RoutedUICommand EditCmd_Clone = new RoutedUICommand();
		public static readonly RoutedUICommand EditCmd_MoveToFront = new RoutedUICommand();
		public static readonly RoutedUICommand EditCmd_MoveToBottom = new RoutedUICommand();
		public static readonly RoutedUICommand EditCmd_MoveForward = new RoutedUICommand();
		public static readonly RoutedUICommand EditCmd_MoveBackward = new RoutedUICommand();
		public static readonly RoutedUICommand EditCmd_Delete = new RoutedUICommand();
		public static readonly RoutedUICommand EditCmd_FlipHorizontally = new RoutedUICommand();
		public static readonly RoutedUICommand EditCmd_FlipVertically = new RoutedUICommand();
		public static readonly RoutedUICommand EditCmd_SelectCanvas = new RoutedUICommand();
		public static readonly RoutedUICommand EditCmd_Maximize = new RoutedUICommand();

		/// <summary>
		/// Commands that add new items or shapes to the board.
		/// </summary>
		public static readonly RoutedUICommand AddNewItemCmd = new RoutedUICommand();
		public static readonly RoutedUICommand AddNewShapeCmd = new RoutedUICommand();

		/// <summary>
		/// Paired set and unset commands, kept as two separate instances.
		/// </summary>
		public static readonly RoutedUICommand DirectEventSetCmd = new RoutedUICommand();
		public static readonly RoutedUICommand DirectEventUnsetCmd = new RoutedUICommand();

		/// <summary>
		/// Saves a still of the selected video capture item as a JPEG and puts it on the board.
		/// </summary>
		public static readonly RoutedUICommand VideoCaptureCmd = new RoutedUICommand();
		#endregion
	}
}
