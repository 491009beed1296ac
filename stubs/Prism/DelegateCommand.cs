// 替身：Prism 4 的 DelegateCommand / DelegateCommand<T>（包源中没有 Prism 4），只含本项目调用的成员。
using System;
using System.Windows.Input;

namespace Microsoft.Practices.Prism.Commands
{
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> _execute;

        public DelegateCommand(Action<T> execute)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        public void Execute(T parameter) => _execute(parameter);

        // 命令总可执行，可执行状态不会改变
        event EventHandler ICommand.CanExecuteChanged { add { } remove { } }

        bool ICommand.CanExecute(object parameter) => true;

        /// <summary>
        /// A parameter not of type T becomes default(T) here, whereas Prism 4 casts it and throws
        /// InvalidCastException.
        /// </summary>
        void ICommand.Execute(object parameter) => Execute(parameter is T t ? t : default(T));
    }

    public class DelegateCommand : DelegateCommand<object>
    {
        public DelegateCommand(Action execute)
            : base(o => execute())
        {
            if (execute == null) throw new ArgumentNullException(nameof(execute));
        }

        public void Execute() => Execute(null);
    }
}
