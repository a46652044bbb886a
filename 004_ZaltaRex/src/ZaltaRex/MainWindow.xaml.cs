using CommunityToolkit.Mvvm.ComponentModel;
using KIxmerixBusinessCommunicationLayer.Application;
using KIxmerixBusinessCommunicationLayer.Infrastructrure;
using KIxmerixCommunicationLayer.Communications;
using Microsoft.Win32;
using Newtonsoft.Json;
using ZaltaRex.Classes;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;

namespace ZaltaRex
{
    public enum ConnectionStatusEnum
    {
        Connect,
        Disconnect,
        Reconnect
    }
}
