/*
 * Loads every context-menu and main-menu image from disk once, in the constructor, and exposes the
 * images through public fields and fixed-size arrays that other code reads by index. Each path is
 * iconPath joined with a relative file name. Array slots the constructor does not fill stay null.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace velvovo
{
    public class ioMenuIconProvider
    {
        /// <summary>
        /// Joined to each relative name by plain string concatenation, so it must end with a path
        /// separator; for example "icons/" + "ctxSel.PNG" gives "icons/ctxSel.PNG".
        /// </summary>
        string iconPath = "";

        public Image imgSel = null;
        public Image imgHead = null;
        public Image imgTitle = null;

        public Image imgClose = null;
        public Image imgCloseOver = null;

        public Image imgCbOn = null;
        public Image imgCbOff = null;

        /// <summary>
        /// Slots 0-5 hold priority images taken from Form1 and slots 10-15 hold item action images;
        /// slots 6-9 stay null.
        /// </summary>
        public Image[] ItemIcons = new Image[16];
        /// <summary>
        /// Grouped by tens: each group's own icon sits at a multiple of ten and its entries follow
        /// it (file 0-6, tools 10-13, off 20-23, help 30-34). Slots between groups stay null.
        /// </summary>
        public Image[] mainIcons = new Image[40];
        /// <summary>
        /// Only index 0 is filled; indices 1-4 stay null.
        /// </summary>
        public Image[] trayIcons = new Image[5];


        public ioMenuIconProvider(string _iconPath)
        {
            iconPath = _iconPath;
            Console.WriteLine("init io menu icons");
            // Image.FromFile throws if a file is missing or is not a valid image, so one absent
            // icon stops the whole constructor. The true argument applies any color management
            // data embedded in the file.
            imgSel = Image.FromFile(iconPath + "ctxSel.PNG", true);
            imgHead = Image.FromFile(iconPath + "ctxHead.PNG", true);
            imgTitle = Image.FromFile(iconPath + "ctxTitle.PNG", true);

            imgClose = Image.FromFile(iconPath + "ctxClose.PNG", true);
            imgCloseOver = Image.FromFile(iconPath + "ctxCloseOver.PNG", true);

            imgCbOn = Image.FromFile(iconPath + "ctxCbOn.PNG", true);
            imgCbOff = Image.FromFile(iconPath + "ctxCbOff.PNG", true);


            mainIcons[0] = Image.FromFile(iconPath + "main/file.PNG", true);
            mainIcons[1] = Image.FromFile(iconPath + "main/file/restart.PNG", true);
            mainIcons[2] = Image.FromFile(iconPath + "main/file/run.PNG", true);
            mainIcons[3] = Image.FromFile(iconPath + "main/file/cmd.PNG", true);
            mainIcons[4] = Image.FromFile(iconPath + "main/file/buy.PNG", true);
            mainIcons[5] = Image.FromFile(iconPath + "main/file/serial.PNG", true);
            mainIcons[6] = Image.FromFile(iconPath + "main/file/exit.PNG", true);

            mainIcons[10] = Image.FromFile(iconPath + "main/tools.PNG", true);
            mainIcons[11] = Image.FromFile(iconPath + "main/tools/blacklist.PNG", true);
            mainIcons[12] = Image.FromFile(iconPath + "main/tools/priomanager.PNG", true);
            mainIcons[13] = Image.FromFile(iconPath + "main/tools/log.PNG", true);

            mainIcons[20] = Image.FromFile(iconPath + "main/off.PNG", true);
            mainIcons[21] = Image.FromFile(iconPath + "main/off/turnoff.PNG", true);
            mainIcons[22] = Image.FromFile(iconPath + "main/off/restart.PNG", true);
            mainIcons[23] = Image.FromFile(iconPath + "main/off/logoff.PNG", true);

            mainIcons[30] = Image.FromFile(iconPath + "main/help.PNG", true);
            mainIcons[31] = Image.FromFile(iconPath + "main/help/forum.PNG", true);
            mainIcons[32] = Image.FromFile(iconPath + "main/help/web.PNG", true);
            mainIcons[33] = Image.FromFile(iconPath + "main/help/update.PNG", true);
            mainIcons[34] = Image.FromFile(iconPath + "main/help/about.PNG", true);



            // Copies whatever Form1's static priority fields reference at this moment, so they
            // must be loaded before this provider is built. A later reassignment in Form1 does not
            // reach this array.
            ItemIcons[0] = Form1.imgPrio0;
            ItemIcons[1] = Form1.imgPrio1;
            ItemIcons[2] = Form1.imgPrio2;
            ItemIcons[3] = Form1.imgPrio3;
            ItemIcons[4] = Form1.imgPrio4;
            ItemIcons[5] = Form1.imgPrio5;

            ItemIcons[10] = Image.FromFile(iconPath + "item/doc.PNG", true);
            ItemIcons[11] = Image.FromFile(iconPath + "item/kill.PNG", true);
            ItemIcons[12] = Image.FromFile(iconPath + "item/killadd.PNG", true);
            ItemIcons[13] = Image.FromFile(iconPath + "item/prio.PNG", true);
            ItemIcons[14] = Image.FromFile(iconPath + "item/addprio.PNG", true);
            ItemIcons[15] = Image.FromFile(iconPath + "item/details.PNG", true);
            
            // Loads exit.PNG a second time as a separate Image, independent of mainIcons[6].
            trayIcons[0] = Image.FromFile(iconPath + "main/file/exit.PNG", true);
            
        }

    }

        
}
