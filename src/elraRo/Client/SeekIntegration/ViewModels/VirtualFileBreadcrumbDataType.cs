/*
 * Declares VirtualFileBreadcrumbDataType, a two-member enumeration in the view-models namespace.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using Microsoft.Practices.Unity;
using Autodesk.Connectivity.WebServices;

using elraRo.Client.SeekIntegration.SeekServiceProxy;
using elraRo.Client.SeekIntegration.SeekServiceProxy.Objects;
using elraRo.Client.SeekIntegration.Utils;
using elraRo.Client.SeekIntegration.Exceptions;
using elraRo.Client.SeekIntegration.Property;
using elraRo.Client.SeekIntegration.Request;
using elraRo.Client.SeekIntegration.Currency;

using CV = elraRo.Client.ClientContract.ViewModels;
using Connectivity.Request.VDrive.Command;
using elraRo.Client.SeekIntegration.Commands.CommandData;
using elraRo.Client.SeekIntegration.Commands;

using elraRo.Client.ClientContract;
using elraRo.Client.ClientContract.ViewModels;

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
