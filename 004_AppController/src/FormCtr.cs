/*
 * Gives WinForms forms a hover and press look: LoadSpecialEfficacy walks a form's control tree and
 * wires mouse handlers onto each Button, ComboBox, TextBox and PictureBox whose exact type
 * matches. The text box, combo box and button handlers swap the back color on enter and restore a
 * saved color on leave. That color sits in one static field per control kind, shared by all
 * controls of that kind, so each leave restores whatever the latest enter of that kind stored.
 * Picture boxes show their stored image only while hovered, and the initial image while the left
 * button is held.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Bus.Public;

namespace App.Controller
{
    public abstract class FormCtr
    {
        /// <summary>
        /// Each holds the back color saved by the latest enter handler of its control kind and is
        /// read back by the matching leave handler; enter on a disabled control saves nothing, and
        /// leave on it changes nothing.
        /// </summary>
        private static Color m_TextColor;  //背景色
        private static Color m_ButtonColor; //背景色
        private static Color m_ComboxColor; //背景色

        /// <summary>
        /// Recurses into any control with children before checking the control's own type, so
        /// controls nested in panels or group boxes are reached too. Types are compared exactly, so
        /// a class derived from Button or TextBox gets no handlers. Call it once per form: a second
        /// pass would subscribe every handler again and, for picture boxes, copy the already
        /// cleared Image (null) into Tag.
        /// </summary>
        public static void LoadSpecialEfficacy(object Form)
        {
            try
            {
                foreach (Control c in ((Control)Form).Controls)
                {
                    if (c.Controls.Count > 0)
                    {
                        LoadSpecialEfficacy(c);
                    }
                    if (c.GetType() == new Button().GetType())
                    {
                        Button Btn = (Button)c;
                        Btn.MouseEnter += new EventHandler(Button_MouseEnter);
                        Btn.MouseLeave += new EventHandler(Button_MouseLeave);
                    }
                    if (c.GetType() == new ComboBox().GetType())
                    {
                        ComboBox Btn = (ComboBox)c;
                        Btn.MouseEnter += new EventHandler(ComboBox_MouseEnter);
                        Btn.MouseLeave += new EventHandler(ComboBox_MouseLeave);
                    }
                    if (c.GetType() == new TextBox().GetType())
                    {
                        TextBox Txt = (TextBox)c;
                        Txt.MouseEnter += new EventHandler(TextBox_MouseEnter);
                        Txt.MouseLeave += new EventHandler(TextBox_MouseLeave);
                    }
                    if (c.GetType() == typeof (PictureBox))
                    {
                        PictureBox pic = (PictureBox) c;
                        pic.MouseEnter += new EventHandler(PictureBox_MouseEnter);
                        pic.MouseLeave += new EventHandler(PictureBox_MouseLeave);
                        pic.MouseDown += new MouseEventHandler(PictureBox_MouseDown);
                        pic.MouseUp += new MouseEventHandler(PictureBox_MouseUp);
                        // Moves the designer image into Tag and blanks the box, so the picture
                        // stays invisible until the pointer enters; the enter and mouse-up
                        // handlers read it back from Tag.
                        pic.Tag = pic.Image;
                        pic.Image = null;
                    }
                }
            }
            catch (Exception exp)
            {
                // An exception ends the walk, so controls after the failing one get no effects.
                MessageBox.Show(exp.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
        }

        public static void TextBox_MouseEnter(object sender, EventArgs e)
        {
            TextBox textBox = new TextBox();
            try
            {
                textBox = (TextBox) sender;
                if (!textBox.Enabled)
                {
                    return;
                }
                // Saved only for enabled boxes, matching the early return in leave; the pair stays
                // balanced as long as Enabled does not change while the pointer is over the box.
                m_TextColor = textBox.BackColor;
                textBox.BackColor = Color.Lavender;
                // Switches the input method to Hangul while hovered; leave sets it to NoControl,
                // not back to the mode the box had before.
                textBox.ImeMode = ImeMode.Hangul;
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
        }

        public static void TextBox_MouseLeave(object sender, EventArgs e)
        {
            TextBox textBox = new TextBox();
            try
            {
                textBox = (TextBox) sender;
                if (!textBox.Enabled)
                {
                    return;
                }
                // Writes the shared saved color, so a box gets back its own earlier color only
                // when enter and leave alternate as usual.
                textBox.BackColor = m_TextColor;
                textBox.ImeMode = ImeMode.NoControl;
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
        }

        public static void ComboBox_MouseEnter(object sender, EventArgs e)
        {
            ComboBox comboBox = new ComboBox();
            try
            {
                comboBox = (ComboBox) sender;
                if (!comboBox.Enabled)
                {
                    return;
                }
                m_ComboxColor = comboBox.BackColor;
                comboBox.BackColor = Color.Lavender;
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
        }

        public static void ComboBox_MouseLeave(object sender, EventArgs e)
        {
            ComboBox comboBox = new ComboBox();
            try
            {
                comboBox = (ComboBox) sender;
                if (!comboBox.Enabled)
                {
                    return;
                }
                comboBox.BackColor = m_ComboxColor;
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
        }

        public static void Button_MouseEnter(object sender, EventArgs e)
        {
            Button btn = new Button();
            try
            {
                btn = (Button) sender;
                if(!btn.Enabled)
                {
                    return;
                }
                m_ButtonColor = btn.BackColor;
                // Buttons use SlateGray on hover rather than Lavender; the previous color goes to
                // m_ButtonColor for Button_MouseLeave.
                btn.BackColor = Color.SlateGray;
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
        }

        public static void Button_MouseLeave(object sender, EventArgs e)
        {
            Button btn = new Button();
            try
            {
                btn = (Button) sender;
                if(!btn.Enabled)
                {
                    return;
                }
                btn.BackColor = m_ButtonColor;
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
        }

        private static void PictureBox_MouseEnter(object sender, EventArgs e)
        {
            PictureBox pic = new PictureBox();
            try
            {
                pic = (PictureBox) sender;
                if (!pic.Enabled)
                {
                    return;
                }
                // Shows the image that LoadSpecialEfficacy parked in Tag; if Tag is null the cast
                // yields null and the box stays blank.
                pic.Image = (Image) pic.Tag;
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
        }

        private static void PictureBox_MouseLeave(object sender, EventArgs e)
        {
            PictureBox pic = new PictureBox();
            try
            {
                pic = (PictureBox) sender;
                if (!pic.Enabled)
                {
                    return;
                }
                pic.Image = null;
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
        }

        private static void PictureBox_MouseDown(object sender, MouseEventArgs e)
        {
            PictureBox pic = new PictureBox();
            try
            {
                pic = (PictureBox) sender;
                // Only the left button swaps in InitialImage as the pressed look; other buttons
                // leave the hover image in place.
                if (e.Button == MouseButtons.Left)
                {
                    pic = (PictureBox) sender;
                    pic.Image = pic.InitialImage;
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
        }

        private static void PictureBox_MouseUp(object sender, MouseEventArgs e)
        {
            PictureBox pic = new PictureBox();
            try
            {
                pic = (PictureBox) sender;
                // Unlike the other handlers, this checks neither Enabled nor which button was
                // released, so any release puts the Tag image back.
                pic.Image = (Image) pic.Tag;
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
        }
    }
}
