/*
 * Turns WinForms menu items into owner-drawn items whose look is driven by markup inside each
 * item's Text. The constructors walk a ContextMenu or MainMenu up to three levels deep, or a
 * single MenuItem's direct children. For each item they set OwnerDraw and attach OnMeasureItem and
 * OnDrawItem. OnMeasureItem sizes an item from its raw text. OnDrawItem strips the icon prefix,
 * title and group markers and the bracketed shortcut, then paints the background, text and icon.
 * Drawing uses the icons array given at construction and the shared images on Form1.iconProvider.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace velvovo{

    public class ioMenuItems{

        ImageList il = null;
        /// <summary>
        /// Starts empty and only the ContextMenu and MainMenu constructors replace it; OnDrawItem
        /// indexes it by the two digits after a leading "$".
        /// </summary>
        Image[] icons = new Image[0];

        /// <summary>
        /// Reassigned on every OnDrawItem call to fontDefault or fontNormal, so this initial value
        /// is never used for drawing.
        /// </summary>
        Font font = new Font("Verdana", 8.0f);
        Font fontNormal = new Font("Verdana", 8.0f, FontStyle.Regular);
        Font fontDefault = new Font("Verdana", 8.0f, FontStyle.Bold);

        /// <summary>
        /// Used only for shortcut text, which is drawn 85 pixels in from the item's left edge.
        /// </summary>
        Font fontRed = new Font("Verdana", 7.0f, FontStyle.Regular);
        Font fontGroup = new Font("Verdana", 6.0f, FontStyle.Bold);
        SolidBrush brushFontSel = new SolidBrush(Color.Black);
        SolidBrush brushFont = new SolidBrush(Color.DimGray);
        SolidBrush brushFontRed = new SolidBrush(Color.Red);
        SolidBrush brushFontGroup = new SolidBrush(Color.White);
        SolidBrush brushGroup = new SolidBrush(Color.LightSteelBlue);
        Pen penSeperator = new Pen(new SolidBrush(Color.LightSteelBlue), 1);


        /// <summary>
        /// Items below the third level keep standard drawing because the walk stops there; any Text
        /// markup on them is shown literally.
        /// </summary>
        public ioMenuItems(System.Windows.Forms.ContextMenu cntxMnu, Image[] _icons){
            System.Console.WriteLine("init io menu");
            this.icons = _icons;

            for(int a = 0; a < cntxMnu.MenuItems.Count; a++){
                // Do the root items
                cntxMnu.MenuItems[a].OwnerDraw=true;
                cntxMnu.MenuItems[a].MeasureItem+=new MeasureItemEventHandler(OnMeasureItem);
                cntxMnu.MenuItems[a].DrawItem+=new DrawItemEventHandler(OnDrawItem);
            
                // Second level... 
                if(cntxMnu.MenuItems[a].IsParent){
                    for (int b = 0; b < cntxMnu.MenuItems[a].MenuItems.Count; b++) {
                        cntxMnu.MenuItems[a].MenuItems[b].OwnerDraw = true;
                        cntxMnu.MenuItems[a].MenuItems[b].MeasureItem += new MeasureItemEventHandler(OnMeasureItem);
                        cntxMnu.MenuItems[a].MenuItems[b].DrawItem += new DrawItemEventHandler(OnDrawItem);
                        
                        // Third level... 
                        if (cntxMnu.MenuItems[a].MenuItems[b].IsParent) {
                            for (int c = 0; c < cntxMnu.MenuItems[a].MenuItems[b].MenuItems.Count; c++) {
                                cntxMnu.MenuItems[a].MenuItems[b].MenuItems[c].OwnerDraw = true;
                                cntxMnu.MenuItems[a].MenuItems[b].MenuItems[c].MeasureItem += new MeasureItemEventHandler(OnMeasureItem);
                                cntxMnu.MenuItems[a].MenuItems[b].MenuItems[c].DrawItem += new DrawItemEventHandler(OnDrawItem);
                            }
                        }
                    }            
                }
            }
        }

        /// <summary>
        /// Same three-level walk as the ContextMenu constructor, applied to a form's MainMenu.
        /// </summary>
        public ioMenuItems(System.Windows.Forms.MainMenu cntxMnu, Image[] _icons) {
            System.Console.WriteLine("init io menu");
            this.icons = _icons;

            for (int a = 0; a < cntxMnu.MenuItems.Count; a++) {
                // Do the root items
                cntxMnu.MenuItems[a].OwnerDraw = true;
                cntxMnu.MenuItems[a].MeasureItem += new MeasureItemEventHandler(OnMeasureItem);
                cntxMnu.MenuItems[a].DrawItem += new DrawItemEventHandler(OnDrawItem);      
                
                // Second level... 
                if (cntxMnu.MenuItems[a].IsParent) {
                    for (int b = 0; b < cntxMnu.MenuItems[a].MenuItems.Count; b++) {
                        cntxMnu.MenuItems[a].MenuItems[b].OwnerDraw = true;
                        cntxMnu.MenuItems[a].MenuItems[b].MeasureItem += new MeasureItemEventHandler(OnMeasureItem);
                        cntxMnu.MenuItems[a].MenuItems[b].DrawItem += new DrawItemEventHandler(OnDrawItem);
                        
                        // Third level... 
                        if (cntxMnu.MenuItems[a].MenuItems[b].IsParent) {
                            for (int c = 0; c < cntxMnu.MenuItems[a].MenuItems[b].MenuItems.Count; c++) {
                                cntxMnu.MenuItems[a].MenuItems[b].MenuItems[c].OwnerDraw = true;
                                cntxMnu.MenuItems[a].MenuItems[b].MenuItems[c].MeasureItem += new MeasureItemEventHandler(OnMeasureItem);
                                cntxMnu.MenuItems[a].MenuItems[b].MenuItems[c].DrawItem += new DrawItemEventHandler(OnDrawItem);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hooks only the direct children of the given item and leaves icons as the empty array.
        /// </summary>
        public ioMenuItems(MenuItem cntxMnu){
            System.Console.WriteLine("init io menu");

            for(int a = 0; a < cntxMnu.MenuItems.Count; a++){
                // Do the root items
                cntxMnu.MenuItems[a].OwnerDraw=true;
                cntxMnu.MenuItems[a].MeasureItem+=new MeasureItemEventHandler(OnMeasureItem);
                cntxMnu.MenuItems[a].DrawItem+=new DrawItemEventHandler(OnDrawItem);
            }
        }

        /// <summary>
        /// Each call decodes the item's Text in a fixed order: separator or header check, "$" icon
        /// prefix, "&gt;" title, "&lt;" group, then the "(" shortcut. It then paints background,
        /// text and icon, so the markup must appear in that order.
        /// </summary>
        public void OnDrawItem(Object sender, DrawItemEventArgs e){
            MenuItem mnuItem = (MenuItem)sender;

            if (mnuItem.DefaultItem) {
                font = fontDefault;
            } else {
                font = fontNormal;
            }
            
            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            
            Font ifont = System.Windows.Forms.SystemInformation.MenuFont;

            
            SolidBrush b = null;
            String itemName = mnuItem.Text;
            String itemShortcut = "";
            Image icon = null;

            bool hasFocus = false;
            bool hasSeperator = false;
            bool hasHead = false;
            bool isTitle = false;
            bool isGroup = false;

            // A "-" item becomes a one-pixel line, matching the height of 1 that OnMeasureItem
            // gives it.
            if(mnuItem.Text == "-"){
                hasSeperator = true;
            }

            if (mnuItem.Text == "x") {
                hasHead = true;
            }
            
            //Icons are noted in the title like "$<icon id>icontext"
            if(itemName.StartsWith("$")){
                // Requires at least three characters after the "$". For example, "$03Open" gives
                // iNum "03", icon icons[3] and name "Open". "$cbShow" picks the checked or
                // unchecked box image from mnuItem.Checked. Any other two characters that are not
                // a number make Convert.ToInt32 throw.
                String iNum = itemName.Substring(1,2);

                if(iNum == "cb"){
                    if(mnuItem.Checked){
                        icon = Form1.iconProvider.imgCbOn;
                    } else {
                        icon = Form1.iconProvider.imgCbOff;
                    }
                } else {
                    int iNumInt = Convert.ToInt32(iNum);
                    icon = icons[iNumInt];
                }
            
                itemName = itemName.Substring(3);


            }

            //Title item...
            if(itemName.StartsWith(">")){
                // ">" and "<" are both checked, so "><Name" marks the item as a title and a group
                // at once.
                isTitle = true;
                itemName = itemName.Substring(1);
            }

            if(itemName.StartsWith("<")){
                isGroup = true;
                itemName = itemName.Substring(1);
            }

            // Shortcuts...
            int ei = itemName.IndexOf("(",0,itemName.Length);
            // Assumes the shortcut runs to the last character and that this character closes the
            // bracket. For example, "Save(Ctrl+S)" has ei 4 and takes Substring(5, 6), giving
            // "Ctrl+S", and the name becomes "Save".
            if(ei != -1){
                itemShortcut = itemName.Substring(ei+1, itemName.Length-ei-2);
                itemName = itemName.Substring(0,ei);
            }

            // Move the text so it all lines up...
            itemName = "      " + itemName;

            // A header item ("x") returns here and draws no text. imgTitle is placed at the fixed
            // point (2,0), not relative to e.Bounds. The close image sits in the top-right 11x11
            // square and swaps to its hover version while selected.
            if (hasHead) {
                e.Graphics.FillRectangle(new SolidBrush(SystemColors.Menu), e.Bounds);
                e.Graphics.DrawImage(Form1.iconProvider.imgHead, e.Bounds);
                e.Graphics.DrawImageUnscaled(Form1.iconProvider.imgTitle, 2,0);

                if ((e.State & DrawItemState.Selected) != 0) {
                    e.Graphics.DrawImage(Form1.iconProvider.imgCloseOver, e.Bounds.Width-11, 0, 11,11);
                } else {
                    e.Graphics.DrawImage(Form1.iconProvider.imgClose, e.Bounds.Width-11, 0, 11,11);
                }
                return;
            }

            // Groups always get the plain steel-blue fill. For other items, a Selected state
            // without HotLight still falls into the else branch below, which resets b to the
            // parent or menu colour. hasFocus stays true in that case, so imgSel is drawn instead
            // of b.
            if (isGroup) {
                b = new SolidBrush(Color.LightSteelBlue);
            } else {
                if ((e.State & DrawItemState.Selected) != 0) {
                    b = new SolidBrush(Color.FromArgb(100, 0, 0, 255));
                    hasFocus = true;
                }

                // -- Check if the submenu is being shown... this is rendered weirdly in .net
                if ((e.State & DrawItemState.HotLight) != 0) {
                    b = new SolidBrush(Color.FromArgb(100, 0, 0, 255));
                    hasFocus = true;
                } else {
                    if (mnuItem.IsParent) {
                        b = new SolidBrush(Color.FromArgb(250, 250, 255));
                    } else {
                        b = new SolidBrush(SystemColors.Menu);
                    }
                }
            }

            // Focused, enabled text is drawn first, and the next step then draws imgSel over the
            // same bounds.
            if (hasFocus && mnuItem.Enabled) {
                e.Graphics.DrawString(itemName, font, brushFontSel, e.Bounds.Left, e.Bounds.Top + 2);
                // Use this for shortcutss...
                if (itemShortcut.Length > 0) {
                    e.Graphics.DrawString(itemShortcut, fontRed, brushFontRed, e.Bounds.Left+85, e.Bounds.Top + 2);
                }
            }
            
            // b is only used when the item has no focus, so the semi-transparent blue brushes
            // chosen for focus are never filled.
            if (hasFocus) {
                e.Graphics.DrawImage(Form1.iconProvider.imgSel, e.Bounds);
            } else {
                e.Graphics.FillRectangle(b, e.Bounds);
            }

            // Titles get one-pixel steel-blue borders on the left and right edges only.
            if (isTitle) {
                e.Graphics.FillRectangle(brushGroup, e.Bounds.Left, e.Bounds.Top, 1, e.Bounds.Bottom-e.Bounds.Top);
                e.Graphics.FillRectangle(brushGroup, e.Bounds.Right-1, e.Bounds.Top, 1, e.Bounds.Bottom-e.Bounds.Top);
            }

            // Separators draw their line on the top edge and skip all text. Disabled non-group
            // items draw no text here, and OnMeasureItem gives them zero height.
            if (hasSeperator) {
                e.Graphics.DrawLine(penSeperator, new Point(e.Bounds.Left, e.Bounds.Top), new Point(e.Bounds.Right, e.Bounds.Top));
            } else {
                if (!hasFocus && mnuItem.Enabled) {
                    e.Graphics.DrawString(itemName, font, brushFont, e.Bounds.Left, e.Bounds.Top + 2);
                    // Use this for shortcutss...
                    if (itemShortcut.Length > 0) {
                        e.Graphics.DrawString(itemShortcut, fontRed, brushFontRed, e.Bounds.Left +85, e.Bounds.Top + 2);
                    }
                }

                if (isGroup) {
                    // Group labels are drawn at Left - 15 so that part of the six leading spaces
                    // is pulled back, using the small white bold font.
                    e.Graphics.DrawString(itemName, fontGroup, brushFontGroup, e.Bounds.Left - 15, e.Bounds.Top);
                }
            }

            // The icon is drawn last, so it sits on top of the background at 14x14 inside the gap
            // left by the leading spaces.
            if(icon != null){
                e.Graphics.DrawImage(icon, e.Bounds.Left + 4,e.Bounds.Top+ 2, 14,14);
            }
        }
    
        /// <summary>
        /// Width comes from the raw Text, markup included. For example, "$03Save(Ctrl+S)" has 15
        /// characters, giving 15*6+30 = 120, and the "(" cuts it to 85. The height checks run in
        /// order, so the first match wins.
        /// </summary>
        public void OnMeasureItem(Object sender, MeasureItemEventArgs e){
            MenuItem mnuItem = (MenuItem)sender;

            Console.WriteLine("mesure");
            e.ItemWidth = (mnuItem.Text.Length*6) + 30;
            int ei = mnuItem.Text.IndexOf("(",0,mnuItem.Text.Length);
            if(ei != -1){
                e.ItemWidth = e.ItemWidth - 35;
            }

            if(mnuItem.Text == "-"){
                e.ItemHeight = 1;
                return;
            }

            if (mnuItem.Text == "x") {
                e.ItemHeight = 15;
                return;
            }

            // Only a raw Text starting with "<" counts here, so a group written after an icon
            // prefix, such as "$03<Name", gets the normal height. This check also comes before the
            // Visible test, so a hidden group still measures 10.
            if(mnuItem.Text.StartsWith("<")){
                e.ItemHeight = 10;
                return;
            }

            if(mnuItem.Visible == false){
                e.ItemHeight = 0;
                return;
            }

            // Disabled items collapse to zero height, which matches OnDrawItem drawing no text for
            // them.
            if(mnuItem.Enabled == false){
                e.ItemHeight = 0;
                return;
            }

            e.ItemHeight = 21;
        }
    }
}
