/*
 * Declares VirtualFileBreadcrumbDataType, a two-member enumeration in the view-models namespace.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;


using elraRo.Client.SeekIntegration.SeekServiceProxy;
using Connect.Client.SeekIntegration.SeekServiceProxy.Objects;
using elraRo.Client.SeekIntegration.Utils;
using elraRo.Client.SeekIntegration.Currency;

using CV = Connect.Client.ClientContract.ViewModels;
using Connectivity.Request.VDrive.Command;
using elraRo.Client.SeekIntegration.Commands.CommandData;
using elraRo.Client.SeekIntegration.Commands;

using Connect.Client.ClientContract;
using Connect.Client.ClientContract.ViewModels;

namespace elraRo.Client.SeekIntegration.ViewModels
{
    /// <summary>
    /// None comes first and takes the value 0, so it is what an unset field of this type holds;
    /// Seek takes 1.
    /// </summary>
    public enum VirtualFileBreadcrumbDataType
    {
        None,
        Seek
    }
}
