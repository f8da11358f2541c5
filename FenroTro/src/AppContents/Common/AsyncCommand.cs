/*
 * Adapts delegates that return a Task to a Xamarin.Forms Command: each execution starts the task
 * and discards it without awaiting, so Execute returns before the task completes.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Runtime.CompilerServices;

namespace FenroTro.AppContents.Common
{
    public class AsyncCommand : Command
    {
        public AsyncCommand(Func<Task> execute)
            : base(() => { _ = execute(); })
        {
        }
        public AsyncCommand(Func<object, Task> execute)
            : base((p) => { _ = execute(p); })
        {
        }
    }
}
