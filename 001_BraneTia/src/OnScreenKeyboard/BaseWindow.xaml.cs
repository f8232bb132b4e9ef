using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Interop;

namespace OnScreenKeyboard
{
    /// <summary>
    /// BaseWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class BaseWindow : Window
    {
        private const int GWL_EXSTYLE = (-20);
        /// <summary>
        /// WS_EX_NOACTIVATE keeps this window from becoming the foreground window when clicked, so
        /// the keystrokes it synthesizes reach the program that had focus.
        /// </summary>
        private const int WS_EX_NOACTIVATE = (0x08000000);
        private const int KEYEVENTF_KEYUP = 0x0002;
        private const int VK_CAPITAL = 0x14;   //caps lock
        /// <summary>
        /// Modifier caps pressed through FunctionKeyChecked, in press order; RewindToggleKey
        /// releases and empties them after the next key cap goes up.
        /// </summary>
        private List<ToggleKeyCap> ToggleKeyInputList = new List<ToggleKeyCap>();
        /// <summary>
        /// True only when SetHook returned true, so UnHook on close is called only for a hook that
        /// was installed.
        /// </summary>
        private bool IsLibraryLoad = false;

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern void keybd_event(byte vk, byte scan, int flags, int extrainfo);

        [DllImport("user32.dll")]
        private static extern short GetKeyState(int nVirtKey);  //capslock key와 토글키

        [DllImport("KeyboardHookLib.dll")]
        static extern bool SetHook();

        [DllImport("KeyboardHookLib.dll")]
        static extern void UnHook();

        private FunctionKeyHook functionkeyhook = new FunctionKeyHook();

        public BaseWindow()
        {
            InitializeComponent();
             
            
        }

        /// <summary>
        /// Windoload 이벤트
        /// 함수키 제저 hook 등록
        /// window 포커싱 제외 Exstyle set
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WindowLoaded(object sender, RoutedEventArgs e)
        {

            // If the DLL cannot be loaded, the call throws, the window still finishes loading, and
            // IsLibraryLoad stays false.
            try
            {
                IsLibraryLoad = SetHook();
                
            }
            catch
            {
                System.Windows.MessageBox.Show("한글 조합에 오류가 생길 수 있습니다!","DLL 파일을 찾을 수 없습니다!",MessageBoxButton.OK,MessageBoxImage.Error);
            }

           functionkeyhook.FunctionKeyDownEvent+=new FunctionKeyEventHandler(FunctionKeyDownEventHandler);
           functionkeyhook.FunctionKeyUpEvent+=new FunctionKeyEventHandler(FunctionKeyUpEventHandler);
           // Physical modifier presses arrive through these events so the toggle caps mirror the
           // real keyboard.
           functionkeyhook.SetFunctionKeyboardHook();
           

            // GetKeyState sets the low bit when the key is toggled and the high bit while it is
            // held, so this is true only when toggled and not held.
            CapsLk.IsChecked = GetKeyState(VK_CAPITAL) == 1;
            // Handlers are attached after the initial sync, so setting IsChecked above sends no
            // Caps Lock press.
            CapsLk.Checked += new RoutedEventHandler(CapsLk_CheckedChanged);
            CapsLk.Unchecked += new RoutedEventHandler(CapsLk_CheckedChanged);
            WindowInteropHelper windowHelper = new WindowInteropHelper(this);
            IntPtr hWnd = windowHelper.Handle;
            // ORing into the current extended style keeps the other bits the window already has.
            SetWindowLong(hWnd, GWL_EXSTYLE, GetWindowLong(hWnd, GWL_EXSTYLE) | WS_EX_NOACTIVATE);

            // Passing true also delivers events a key cap has already marked handled, so every cap
            // still sends its key.
            this.AddHandler(UIElement.PreviewMouseLeftButtonDownEvent, new MouseButtonEventHandler(KeyCapDown), true);
            this.AddHandler(UIElement.PreviewMouseLeftButtonUpEvent, new MouseButtonEventHandler(KeyCapUp), true);
        }

        /// <summary>
        /// 종료시 hook 해제
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClosing(CancelEventArgs e)
        {

            base.OnClosing(e);
            if (IsLibraryLoad)
            {
                UnHook();
            }
            functionkeyhook.UnHook();
            
        }
 
        
        /// <summary>
        /// 함수키 제저 Down event
        /// </summary>
        /// <param name="vkCode">VKCode </param>
        private void FunctionKeyDownEventHandler(VKCode vkCode)
        {
            // Caps Lock is ignored on key down; its state is read back on key up.
            switch (vkCode)
            {
               case VKCode.Win:       
                    LWin.IsChecked = true;
                    break;        
                case VKCode.Alt:
                    LAlt.IsChecked = true;
                    break;             
                case VKCode.Ctrl:
                    LCtr.IsChecked = true;
                    break;
                case VKCode.Shift:
                    LShift.IsChecked = true;                  
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 함수키 제저 up event
        /// </summary>
        /// <param name="vkCode">VKCode</param>
        private  void FunctionKeyUpEventHandler(VKCode vkCode)
        {
            switch (vkCode)
            {
              
                case VKCode.Win:
                    LWin.IsChecked = false;
                    break;
                case VKCode.Alt:
                    LAlt.IsChecked = false;
                    break;              
                // The cap takes the state the OS reports rather than flipping itself, so it
                // follows the system toggle.
                case VKCode.Caps:
                    CheckCapsLockState();
                    break;
                case VKCode.Ctrl:
                    LCtr.IsChecked = false;
                    break;
                case VKCode.Shift:
                    LShift.IsChecked = false;
                    break;
                default:
                    break;
            }   
            
            
        }

        /// <summary>
        /// capslock 상태를 가상 키보드에 반영
        /// </summary>
        private void CheckCapsLockState()
        {
            bool caps = GetKeyState(VK_CAPITAL) == -127 ? true : false;                         
            // Synced with the handlers off, as in WindowLoaded, so the sync sends no Caps Lock press.
            CapsLk.Checked -= new RoutedEventHandler(CapsLk_CheckedChanged);
            CapsLk.Unchecked -= new RoutedEventHandler(CapsLk_CheckedChanged);
            CapsLk.IsChecked = caps;
            CapsLk.Checked += new RoutedEventHandler(CapsLk_CheckedChanged);
            CapsLk.Unchecked += new RoutedEventHandler(CapsLk_CheckedChanged);
        }
       

        /// <summary>
        /// mouse down 이벤트, source에서 keycode 값을 받아와 keybd_event 수행
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void KeyCapDown(object sender, MouseButtonEventArgs e)
        {
            if (e.Source is IKeyValueProperty)
            {
                var element = e.Source as IKeyValueProperty;
                // Down and up use the same key code and scan arguments; only the flags differ.
                keybd_event(element.KeyCode, 0x45, 0, 0);  
            }
        }
   
        
        
        /// <summary>
        /// mouse up 이벤트, source에서 keycode 값을 받아와 keybd_event 수행
        /// 토글키가 재조합으로 인해 해제되지 않는 문제 방지를 위해 체크된 토글키들을 해제 후 리스트를 비운다.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void KeyCapUp(object sender, MouseButtonEventArgs e)
        {
            if (e.Source is IKeyValueProperty)
            {
                var element = e.Source as IKeyValueProperty;
                keybd_event(element.KeyCode, 0x45, KEYEVENTF_KEYUP, 0);
                // Releasing the held modifiers after each key makes a modifier cap apply to one
                // key only.
                RewindToggleKey();
            }
        }

        /// <summary>
        /// caps Lock 이벤트 on /off  
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CapsLk_CheckedChanged(object sender, RoutedEventArgs e)
        {
            if (sender is IToggleKeyValueProperty)
            {
                var element = sender as IToggleKeyValueProperty;       
                // A full press and release toggles the system Caps Lock to match the cap.
                keybd_event(element.KeyCode,0,0,0);              
                keybd_event(element.KeyCode, 0, KEYEVENTF_KEYUP, 0);
            }
        }

        /// <summary>
        /// 함수키 제저 체크 이벤트
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FunctionKeyChecked(object sender, RoutedEventArgs e)
        {
            var element = sender as ToggleKeyCap;
       
            if (element != null)
            {
                keybd_event(element.KeyCode, 0, 0, 0);
                // Kept so RewindToggleKey can release this key after the next key cap.
                ToggleKeyInputList.Add(element);
            }
        }

        /// <summary>
        /// 함수키 제저 체크 해제 이벤트
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FunctionKeyUnChecked(object sender, RoutedEventArgs e)
        {
            var element = sender as ToggleKeyCap;

            if (element != null)
                keybd_event(element.KeyCode, 0, KEYEVENTF_KEYUP, 0);
        }

        /// <summary>
        /// 토글 키 리스트를 역순으로 돌며 체크 해제를 한다.
        /// </summary>
        private void RewindToggleKey()
        {
            if(ToggleKeyInputList.Count == 0)
                return;

            // Reversed in place so modifiers are released in the opposite order to how they were
            // pressed; the list is cleared right after, so the order does not persist.
            this.ToggleKeyInputList.Reverse();

            foreach (var toggleKey in ToggleKeyInputList)
            {   
                keybd_event(toggleKey.KeyCode, 0, KEYEVENTF_KEYUP, 0);
                toggleKey.IsChecked = false;
            }
            ToggleKeyInputList.Clear();
        }

        /// <summary>
        /// 입력 텍스트 박스 이벤트, 한글 상태로 강제전환
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbInputs_GotFocus(object sender, RoutedEventArgs e)
        {
            // Puts the IME into its native-language mode whenever the box gets focus.
            InputMethod.Current.ImeConversionMode = ImeConversionModeValues.Native;
        }

        private void AlphaKeyCap_Click(object sender, RoutedEventArgs e)
        {
           
        }


        private void Button_KeyDown(object sender, KeyEventArgs e)
        {
            Button button = sender as Button;           
            keybd_event((byte)button.Tag, 0, KEYEVENTF_KEYUP, 0);
        }

        private void Button_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            Button button = sender as Button;
            keybd_event((byte)button.Tag, 0, KEYEVENTF_KEYUP, 0);
        }
        


        private void Button_PreviewKeyDown_1(object sender, KeyEventArgs e)
        {
           
        }
    }
}
