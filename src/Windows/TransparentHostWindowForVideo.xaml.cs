/*
 * Carries only its markup; the setup screen shows it as the parent window for the video player.
 */
using System.Windows;
using System.Windows.Controls;

namespace SetUp.Windows
{
    /// <summary>
    /// Interaction logic for TransparentHostWindowForVideo.xaml
    /// </summary>
    public partial class TransparentHostWindowForVideo:Window
    {
	    public TransparentHostWindowForVideo()
        {
            InitializeComponent();
        }
    }
}
