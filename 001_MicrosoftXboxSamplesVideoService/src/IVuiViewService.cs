/*
 * Manages custom VUI commands for a view. It can register a list of string-keyed commands, remove
 * them all, or add or remove a single VUI bar command at an index.
 */
using Microsoft.Xbox.Samples.Video.Common;
using Microsoft.Xbox.Samples.Video.Models;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Microsoft.Xbox.Samples.Video.Services
{
    public interface IVuiViewService
    {
        void AddAllCustomVuiCommands(List<KeyValuePair<string, ICommand>> viewCommands);

        void RemoveAllCustomVuiCommands();

        void RemoveCustomVuiBarCommandAt(int index);

        void AddCustomVuiBarCommandAt(int index, bool isPrimary);
    }
}
