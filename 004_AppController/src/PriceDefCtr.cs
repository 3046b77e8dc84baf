/*
 * Drives a dialog for defining a price. The constructor builds the form and hooks its events, and
 * derived classes supply the load handler, the OK handler and SetFormView; InitFormView, CheckText
 * and GetEntityFromForm are helpers they can call. Captions and messages come from a resource ini
 * file. Each edit to an amount box or the rate recomputes six price boxes. Key filters limit what
 * can be typed, and a Meter_Base object, looked up from the meter id of the chosen account kind,
 * adds its own checks and reshapes the entity before it is returned.
 */
using System;
using Brametia.DBServer;
using Brametia.Files;
using App.View;
using Bus.Public;
using System.Windows.Forms;
using Bus.Entity;
using System.Data;
using Bus.Meter;
using System.Drawing;

namespace App.Controller
{
    /// <summary>
    /// Abstract, so a derived controller must supply SetFormView, the form's Load handler and the
    /// OK handler; all other handlers are shared and are attached by this constructor.
    /// </summary>
    public abstract class PriceDefCtr
    {
        /// <summary>
        /// Set and read only through PriceId and AccKindId; no method in this class reads either
        /// field.
        /// </summary>
        protected int m_iPriceId;
        protected int m_iAccKindId;
        public int PriceId
        {
            get { return m_iPriceId; }
            set { m_iPriceId = value; }
        }
        public int AccKindId
        {
            get { return m_iAccKindId; }
            set { m_iAccKindId = value; }
        }
        /// <summary>
        /// Created once by the constructor, so each controller owns exactly one form; PriceDefForm
        /// lets a caller show it.
        /// </summary>
        protected frmPriceDef m_frmPriceDef;
        public frmPriceDef PriceDefForm
        {
            get { return m_frmPriceDef; }
        }
        /// <summary>
        /// Points to the file named by FileOper.ResFileName in the application directory; every
        /// caption and message text in this class is read from it.
        /// </summary>
        protected IniFile m_clsIniFile;
        /// <summary>
        /// Database handle from ServerFactory.CreateB, used only to read AK_MeterId for the account
        /// kind typed in txtAccountKind.
        /// </summary>
        protected DbOperate m_clsDbOperate;

        /// <summary>
        /// Handlers are attached here, before any Load event, so the derived Load handler runs when
        /// the form is shown and every box is already filtered and linked to the price
        /// recomputation.
        /// </summary>
        public PriceDefCtr()
        {
            m_frmPriceDef = new frmPriceDef();
            FormCtr.LoadSpecialEfficacy(m_frmPriceDef);
            m_clsIniFile = new IniFile(FileOperate.GetApplicationDir() + FileOper.ResFileName);
            m_clsDbOperate = ServerFactory.CreateB(DBOper.Server);
            m_frmPriceDef.btnOk.Click += new EventHandler(btnOk_Click);
            m_frmPriceDef.btnCancel.Click += new EventHandler(btnCancel_Click);
            m_frmPriceDef.Load += new EventHandler(m_frmPricerDef_Load);
            // Every amount box and nucPriceRate share one handler, so changing any of them
            // recomputes all six price boxes.
            m_frmPriceDef.txtLimitMoney.TextChanged += new EventHandler(txtText_TextChanged);
            m_frmPriceDef.txtTon1.TextChanged += new EventHandler(txtText_TextChanged);
            m_frmPriceDef.txtTon2.TextChanged += new EventHandler(txtText_TextChanged);
            m_frmPriceDef.txtTon3.TextChanged += new EventHandler(txtText_TextChanged);
            m_frmPriceDef.txtTon4.TextChanged += new EventHandler(txtText_TextChanged);
            m_frmPriceDef.txtTon5.TextChanged += new EventHandler(txtText_TextChanged);
            m_frmPriceDef.txtBase1.TextChanged += new EventHandler(txtText_TextChanged);
            m_frmPriceDef.txtBase2.TextChanged += new EventHandler(txtText_TextChanged);
            m_frmPriceDef.txtBase3.TextChanged += new EventHandler(txtText_TextChanged);
            m_frmPriceDef.txtBase4.TextChanged += new EventHandler(txtText_TextChanged);
            m_frmPriceDef.txtBase5.TextChanged += new EventHandler(txtText_TextChanged);
            m_frmPriceDef.txtBase6.TextChanged += new EventHandler(txtText_TextChanged);
            m_frmPriceDef.txtOther1.TextChanged += new EventHandler(txtText_TextChanged);
            m_frmPriceDef.txtOther2.TextChanged += new EventHandler(txtText_TextChanged);
            m_frmPriceDef.nucPriceRate.ValueChanged += new EventHandler(txtText_TextChanged);
            // Amount boxes take the decimal filter, which allows one separator and runs the meter
            // check; the four boxes below take the digits-only filter.
            m_frmPriceDef.txtBase1.KeyPress += new KeyPressEventHandler(txtText1_KeyPress);
            m_frmPriceDef.txtBase2.KeyPress += new KeyPressEventHandler(txtText1_KeyPress);
            m_frmPriceDef.txtBase3.KeyPress += new KeyPressEventHandler(txtText1_KeyPress);
            m_frmPriceDef.txtBase4.KeyPress += new KeyPressEventHandler(txtText1_KeyPress);
            m_frmPriceDef.txtBase5.KeyPress += new KeyPressEventHandler(txtText1_KeyPress);
            m_frmPriceDef.txtBase6.KeyPress += new KeyPressEventHandler(txtText1_KeyPress);
            m_frmPriceDef.txtTon1.KeyPress += new KeyPressEventHandler(txtText1_KeyPress);
            m_frmPriceDef.txtTon2.KeyPress += new KeyPressEventHandler(txtText1_KeyPress);
            m_frmPriceDef.txtTon3.KeyPress += new KeyPressEventHandler(txtText1_KeyPress);
            m_frmPriceDef.txtTon4.KeyPress += new KeyPressEventHandler(txtText1_KeyPress);
            m_frmPriceDef.txtTon5.KeyPress += new KeyPressEventHandler(txtText1_KeyPress);
            m_frmPriceDef.txtOther1.KeyPress += new KeyPressEventHandler(txtText1_KeyPress);
            m_frmPriceDef.txtOther2.KeyPress += new KeyPressEventHandler(txtText1_KeyPress);
            m_frmPriceDef.txtLimitMoney.KeyPress += new KeyPressEventHandler(txtText1_KeyPress);
            // These boxes accept only 0 to 9 and backspace, so no sign or separator can be typed
            // into them.
            m_frmPriceDef.txtOpenRate.KeyPress += new KeyPressEventHandler(txtText2_KeyPress); ;
            m_frmPriceDef.txtEleRate.KeyPress += new KeyPressEventHandler(txtText2_KeyPress);
            m_frmPriceDef.txtLowAmount.KeyPress += new KeyPressEventHandler(txtText2_KeyPress); ;
            m_frmPriceDef.txtLowMoney.KeyPress += new KeyPressEventHandler(txtText2_KeyPress); ;
            // The tier count in cboPriceLen decides which Ton and Base boxes can be edited.
            m_frmPriceDef.cboPriceLen.SelectedIndexChanged += new EventHandler(cboPriceLen_SelectedIndexChanged);
            m_frmPriceDef.FormClosing += new FormClosingEventHandler(m_frmPriceDef_FormClosing);
            m_frmPriceDef.picClose.Click += new EventHandler(picClose_Click);
            // The three title handlers share m_clsMouseOff and m_bLeftFlag to drag the window by
            // its title label.
            m_frmPriceDef.lblTitle.MouseDown += new MouseEventHandler(lblTitle_MouseDown);
            m_frmPriceDef.lblTitle.MouseMove += new MouseEventHandler(lblTitle_MouseMove);
            m_frmPriceDef.lblTitle.MouseUp += new MouseEventHandler(lblTitle_MouseUp);
        }

        /// <summary>
        /// Implemented by each derived controller; nothing in this class calls it.
        /// </summary>
        protected abstract void SetFormView();
        /// <summary>
        /// Attached to the form's Load event by the constructor, so the derived version decides
        /// what is filled in when the form first appears.
        /// </summary>
        protected abstract void m_frmPricerDef_Load(object sender, EventArgs e);

        /// <summary>
        /// Reads every caption from the sections "frmPriceDef", "Price" and "Units" and trims it.
        /// Virtual, so a derived class can add captions after calling this.
        /// </summary>
        protected virtual void InitFormView()
        {
            m_frmPriceDef.btnOk.Text = m_clsIniFile.ReadFile("frmPriceDef", "btnOk").Trim();
            m_frmPriceDef.btnCancel.Text = m_clsIniFile.ReadFile("frmPriceDef", "btnCancel").Trim();
            m_frmPriceDef.lblId.Text = m_clsIniFile.ReadFile("Price", "P_Id").Trim();
            m_frmPriceDef.lblName.Text = m_clsIniFile.ReadFile("Price", "P_Name").Trim();
            m_frmPriceDef.lblAccount.Text = m_clsIniFile.ReadFile("Price", "P_AccKindId").Trim();
            m_frmPriceDef.lblLimitMoney.Text = m_clsIniFile.ReadFile("Price", "P_LimitMoney").Trim();
            m_frmPriceDef.lblLimitMoneyUnits.Text = m_clsIniFile.ReadFile("Units", "Units1").Trim();
            m_frmPriceDef.lblOther1.Text = m_clsIniFile.ReadFile("Price", "P_Other1").Trim();
            m_frmPriceDef.lblOther2.Text = m_clsIniFile.ReadFile("Price", "P_Other2").Trim();
            m_frmPriceDef.lblBase1.Text = m_clsIniFile.ReadFile("Price", "P_Base1").Trim();
            m_frmPriceDef.lblBase2.Text = m_clsIniFile.ReadFile("Price", "P_Base2").Trim();
            m_frmPriceDef.lblBase3.Text = m_clsIniFile.ReadFile("Price", "P_Base3").Trim();
            m_frmPriceDef.lblBase4.Text = m_clsIniFile.ReadFile("Price", "P_Base4").Trim();
            m_frmPriceDef.lblBase5.Text = m_clsIniFile.ReadFile("Price", "P_Base5").Trim();
            m_frmPriceDef.lblBase6.Text = m_clsIniFile.ReadFile("Price", "P_Base6").Trim();
            m_frmPriceDef.lblTon1.Text = m_clsIniFile.ReadFile("Price", "P_Ton1").Trim();
            m_frmPriceDef.lblTon2.Text = m_clsIniFile.ReadFile("Price", "P_Ton2").Trim();
            m_frmPriceDef.lblTon3.Text = m_clsIniFile.ReadFile("Price", "P_Ton3").Trim();
            m_frmPriceDef.lblTon4.Text = m_clsIniFile.ReadFile("Price", "P_Ton4").Trim();
            m_frmPriceDef.lblTon5.Text = m_clsIniFile.ReadFile("Price", "P_Ton5").Trim();
            m_frmPriceDef.lblPrice1.Text = m_clsIniFile.ReadFile("Price", "P_Price1").Trim();
            m_frmPriceDef.lblPrice2.Text = m_clsIniFile.ReadFile("Price", "P_Price2").Trim();
            m_frmPriceDef.lblPrice3.Text = m_clsIniFile.ReadFile("Price", "P_Price3").Trim();
            m_frmPriceDef.lblPrice4.Text = m_clsIniFile.ReadFile("Price", "P_Price4").Trim();
            m_frmPriceDef.lblPrice5.Text = m_clsIniFile.ReadFile("Price", "P_Price5").Trim();
            m_frmPriceDef.lblPrice6.Text = m_clsIniFile.ReadFile("Price", "P_Price6").Trim();
            m_frmPriceDef.lblPriceDate.Text = m_clsIniFile.ReadFile("Price", "P_PriceDate").Trim();
            // Joins the lead text with the captions of Base1, Other1 and Other2 using "+", naming
            // the terms that txtText_TextChanged adds into each price.
            m_frmPriceDef.lblInfo.Text = m_clsIniFile.ReadFile("frmPriceDef", "lblInfo").Trim()
                        + m_clsIniFile.ReadFile("Price", "P_Base1").Trim() + "+" +
                        m_clsIniFile.ReadFile("Price", "P_Other1").Trim() + "+" +
                        m_clsIniFile.ReadFile("Price", "P_Other2").Trim();
            m_frmPriceDef.grpPrice1.Text = m_clsIniFile.ReadFile("frmPriceDef", "grpPrice1").Trim();
            m_frmPriceDef.grpPrice2.Text = m_clsIniFile.ReadFile("frmPriceDef", "grpPrice2").Trim();
            m_frmPriceDef.lblOpen.Text = m_clsIniFile.ReadFile("Price", "P_OpenDate").Trim();
            m_frmPriceDef.lblBegin.Text = m_clsIniFile.ReadFile("Price", "P_BeginDate").Trim();
            m_frmPriceDef.lblEnd.Text = m_clsIniFile.ReadFile("Price", "P_EndDate").Trim();
            m_frmPriceDef.lblPriceRate.Text = m_clsIniFile.ReadFile("Price", "P_PriceRate").Trim();
            m_frmPriceDef.grpDate.Text = m_clsIniFile.ReadFile("frmPriceDef", "grpDate").Trim();
            m_frmPriceDef.grpEleLevel.Text = m_clsIniFile.ReadFile("frmPriceDef", "grpEleLevel").Trim();
            m_frmPriceDef.rdoNo.Text = m_clsIniFile.ReadFile("frmPriceDef", "rdoNo").Trim();
            m_frmPriceDef.rdoYes.Text = m_clsIniFile.ReadFile("frmPriceDef", "rdoYes").Trim();
            m_frmPriceDef.lblClose.Text = m_clsIniFile.ReadFile("Price", "P_CloseDate").Trim();
            m_frmPriceDef.lblEleLevel.Text = m_clsIniFile.ReadFile("Price", "P_EleLevel").Trim();
            m_frmPriceDef.lblEleRate.Text = m_clsIniFile.ReadFile("Price", "P_EleRate").Trim();
        }

        /// <summary>
        /// Implemented by each derived controller; CheckText and GetEntityFromForm are the helpers
        /// it can call before saving.
        /// </summary>
        protected abstract void btnOk_Click(object sender, EventArgs e);
        /// <summary>
        /// Runs the checks in order and stops at the first failure, which shows its message from
        /// the ini file and returns false. An empty name gives Message1, an empty Base1 gives
        /// Message19, and a Base1 of zero or less gives Message10. The meter's own CheckText runs
        /// only after all three pass.
        /// </summary>
        protected virtual Boolean CheckText()
        {
            if (m_frmPriceDef.txtName.Text.Trim().Length == 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message1"), "",
                                                       MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (m_frmPriceDef.txtBase1.Text.Trim().Length <= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message19"), "",
                                                       MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // Runs only when Base1 is not blank. Text such as "0" or "0.00" is rejected here.
            if (double.Parse(m_frmPriceDef.txtBase1.Text.Trim()) <= 0)
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message10"), "",
                                                       MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // The account kind is matched by name: the AccountKind row whose AK_Name equals the
            // text in txtAccountKind gives AK_MeterId, with "-1" passed as the last argument.
            // MeterFactoty.Create turns that id into the Meter_Base that applies the meter's
            // rules.
            int iMeterId = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId", "AK_Name", "=",
                                m_clsDbOperate.ToDbString(m_frmPriceDef.txtAccountKind.Text.Trim()), "-1"));
            Meter_Base meterBase = MeterFactoty.Create(iMeterId);
            if (!meterBase.CheckText(m_frmPriceDef))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Copies every form value into a new PriceEntity. int.Parse and double.Parse use the
        /// current culture, so each numeric box must hold a number by then; txtText_TextChanged
        /// writes "0" into some empty boxes, but not into Base2 to Base6 or the four digits-only
        /// boxes.
        /// </summary>
        protected PriceEntity GetEntityFromForm()
        {
            PriceEntity clsTempEntity = new PriceEntity();
            clsTempEntity.Id = int.Parse(m_frmPriceDef.txtId.Text.Trim());
            clsTempEntity.AccKindId = AccountKindEntityCtr.NameToId(m_frmPriceDef.txtAccountKind.Text.Trim());
            clsTempEntity.Name = m_frmPriceDef.txtName.Text.Trim();
            clsTempEntity.Base1 = double.Parse(m_frmPriceDef.txtBase1.Text.Trim());
            clsTempEntity.Base2 = double.Parse(m_frmPriceDef.txtBase2.Text.Trim());
            clsTempEntity.Base3 = double.Parse(m_frmPriceDef.txtBase3.Text.Trim());
            clsTempEntity.Base4 = double.Parse(m_frmPriceDef.txtBase4.Text.Trim());
            clsTempEntity.Base5 = double.Parse(m_frmPriceDef.txtBase5.Text.Trim());
            clsTempEntity.Base6 = double.Parse(m_frmPriceDef.txtBase6.Text.Trim());
            clsTempEntity.LimitMoney = double.Parse(m_frmPriceDef.txtLimitMoney.Text.Trim());
            clsTempEntity.Other1 = double.Parse(m_frmPriceDef.txtOther1.Text.Trim());
            clsTempEntity.Other2 = double.Parse(m_frmPriceDef.txtOther2.Text.Trim());
            clsTempEntity.Ton1 = double.Parse(m_frmPriceDef.txtTon1.Text.Trim());
            clsTempEntity.Ton2 = double.Parse(m_frmPriceDef.txtTon2.Text.Trim());
            clsTempEntity.Ton3 = double.Parse(m_frmPriceDef.txtTon3.Text.Trim());
            clsTempEntity.Ton4 = double.Parse(m_frmPriceDef.txtTon4.Text.Trim());
            clsTempEntity.Ton5 = double.Parse(m_frmPriceDef.txtTon5.Text.Trim());
            clsTempEntity.Price1 = double.Parse(m_frmPriceDef.txtPrice1.Text.Trim());
            clsTempEntity.Price2 = double.Parse(m_frmPriceDef.txtPrice2.Text.Trim());
            clsTempEntity.Price3 = double.Parse(m_frmPriceDef.txtPrice3.Text.Trim());
            clsTempEntity.Price4 = double.Parse(m_frmPriceDef.txtPrice4.Text.Trim());
            clsTempEntity.Price5 = double.Parse(m_frmPriceDef.txtPrice5.Text.Trim());
            clsTempEntity.Price6 = double.Parse(m_frmPriceDef.txtPrice6.Text.Trim());
            clsTempEntity.PriceDate = m_frmPriceDef.dtpPriceDate.Value;
            clsTempEntity.OpenDate = m_frmPriceDef.dtpOpen.Value;
            clsTempEntity.BeginDate = m_frmPriceDef.dtpBegin.Value;
            clsTempEntity.EndDate = m_frmPriceDef.dtpEnd.Value;
            // Order is 0 when rdoNo is checked and 1 otherwise.
            clsTempEntity.Order = m_frmPriceDef.rdoNo.Checked ? 0 : 1;
            clsTempEntity.CloseDate = m_frmPriceDef.dtClose.Value;
            clsTempEntity.EleLevel = m_frmPriceDef.cboEleLevel.SelectedIndex;
            clsTempEntity.OpenRate = int.Parse(m_frmPriceDef.txtOpenRate.Text);
            // The decimal from nucPriceRate becomes a double by way of its string form, which uses
            // the current culture's separator in both directions.
            clsTempEntity.PriceRate = double.Parse(m_frmPriceDef.nucPriceRate.Value.ToString());
            // Stored from 1, so combo index 0 (Base1 only) saves PriceLen 1 and index 2 (three
            // Base boxes) saves 3.
            clsTempEntity.PriceLen = m_frmPriceDef.cboPriceLen.SelectedIndex + 1;
            clsTempEntity.EleRate = int.Parse(m_frmPriceDef.txtEleRate.Text.Trim());
            clsTempEntity.LowAmount = double.Parse(m_frmPriceDef.txtLowAmount.Text);
            clsTempEntity.LowMoney = double.Parse(m_frmPriceDef.txtLowMoney.Text);
            // Enabled is read from txtId.Tag, so Tag must hold an integer value before this runs;
            // a null Tag throws when ToString is called on it.
            clsTempEntity.Enabled = int.Parse(m_frmPriceDef.txtId.Tag.ToString());

            // The same meter lookup as in CheckText. FormatEntity receives the entity by ref, so
            // the object returned below is whatever the meter leaves in clsTempEntity.
            int iMeterId = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId", "AK_Name", "=",
                                        m_clsDbOperate.ToDbString(m_frmPriceDef.txtAccountKind.Text.Trim()), "-1"));
            Meter_Base meterBase = MeterFactoty.Create(iMeterId);
            meterBase.FormatEntity(ref clsTempEntity);

            return clsTempEntity;
        }
        /// <summary>
        /// Does nothing here. Closing through btnCancel or picClose also raises this event, so a
        /// derived class can override it to react to or cancel the close.
        /// </summary>
        protected virtual void m_frmPriceDef_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        /// <summary>
        /// Only 0 to 9 and backspace (code 8) are let through. Any other key is cancelled by
        /// setting it to '\0'.
        /// </summary>
        protected void txtText2_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                if ((e.KeyChar < '0' || e.KeyChar > '9') && !(e.KeyChar == 8))
                {
                    e.KeyChar = '\0';
                    return;
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Filters keys for the amount boxes in this order: reject anything that is not a digit,
        /// '.', ',' or backspace; let backspace through at once; reject a second separator of
        /// either kind; reject a separator typed into a blank box; turn the separator into the
        /// culture's own; then ask the meter. With "12" in the box, ',' is accepted; with "12.5" in
        /// the box, ',' is refused.
        /// </summary>
        protected void txtText1_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                if (!((e.KeyChar >= '0' && e.KeyChar <= '9') || e.KeyChar == '.' || e.KeyChar == ',' || e.KeyChar == 8))
                {
                    e.KeyChar = '\0';
                    return;
                }
                if (e.KeyChar == 8)
                {
                    return;
                }
                TextBox txt = (TextBox)sender;
                if (txt.Text.IndexOf(e.KeyChar) >= 0 && e.KeyChar == ',')
                {
                    e.KeyChar = '\0';
                    return;
                }
                if (txt.Text.IndexOf(e.KeyChar) >= 0 && e.KeyChar == '.')
                {
                    e.KeyChar = '\0';
                    return;
                }
                if (txt.Text.IndexOf(e.KeyChar) < 0 && e.KeyChar == '.' && txt.Text.IndexOf(',') >= 0)
                {
                    e.KeyChar = '\0';
                    return;
                }
                if (txt.Text.IndexOf(e.KeyChar) < 0 && e.KeyChar == ',' && txt.Text.IndexOf('.') >= 0)
                {
                    e.KeyChar = '\0';
                    return;
                }
                // A box holding only spaces counts as blank here because of Trim, so a separator
                // cannot start a value.
                if ((e.KeyChar == '.' && txt.Text.Trim().Length <= 0) ||
                    (e.KeyChar == ',' && txt.Text.Trim().Length <= 0))
                {
                    e.KeyChar = '\0';
                    return;
                }
                // Either separator is typed as the machine's decimal separator, the one the amount
                // conversions read, so "12,5" is not read as 125.
                if (e.KeyChar == '.' || e.KeyChar == ',')
                {
                    // The separator comes back as a string; its first character becomes the typed
                    // key.
                    e.KeyChar = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];
                }
                // KeyPress fires before the character is inserted, so CheckInputKey sees the box's
                // text without the key being typed. The account kind is looked up from the
                // database on every accepted key.
                int iMeterId = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId", "AK_Name", "=", m_clsDbOperate.ToDbString(m_frmPriceDef.txtAccountKind.Text.Trim()), "-1"));
                Meter_Base meterBase = MeterFactoty.Create(iMeterId);
                // A false answer from the meter cancels the key in the same way as the filters
                // above.
                if (!meterBase.CheckInputKey(m_frmPriceDef, txt))
                {
                    e.KeyChar = '\0';
                    return;
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Closing the form also raises FormClosing, which derived classes can override.
        /// </summary>
        protected void btnCancel_Click(object sender, EventArgs e)
        {
            m_frmPriceDef.Close();
        }
        /// <summary>
        /// Recomputes every price as Base + Other1 + Other2 + Base × (rate / 100 − 1), which equals
        /// Base × rate / 100 plus both surcharges. With Base1 10, Other1 2, Other2 1 and rate 150,
        /// Price1 = 10 + 2 + 1 + 10 × 0.5 = 18. The Ton boxes and LimitMoney are only given
        /// defaults here and do not enter the formula.
        /// </summary>
        protected void txtText_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // A blank Base box counts as 0 without changing its text. A box holding only
                // spaces passes the length test, so parsing it fails and the catch below runs.
                double dBase1 = m_frmPriceDef.txtBase1.Text.Length > 0 ? double.Parse(m_frmPriceDef.txtBase1.Text.Trim()) : 0.00;
                double dBase2 = m_frmPriceDef.txtBase2.Text.Length > 0 ? double.Parse(m_frmPriceDef.txtBase2.Text.Trim()) : 0.00;
                double dBase3 = m_frmPriceDef.txtBase3.Text.Length > 0 ? double.Parse(m_frmPriceDef.txtBase3.Text.Trim()) : 0.00;
                double dBase4 = m_frmPriceDef.txtBase4.Text.Length > 0 ? double.Parse(m_frmPriceDef.txtBase4.Text.Trim()) : 0.00;
                double dBase5 = m_frmPriceDef.txtBase5.Text.Length > 0 ? double.Parse(m_frmPriceDef.txtBase5.Text.Trim()) : 0.00;
                double dBase6 = m_frmPriceDef.txtBase6.Text.Length > 0 ? double.Parse(m_frmPriceDef.txtBase6.Text.Trim()) : 0.00;
                // Writing "0" into an empty box raises TextChanged again, and this handler runs
                // once more, nested, before the current run continues.
                if (m_frmPriceDef.txtOther1.Text.Length <= 0)
                {
                    m_frmPriceDef.txtOther1.Text = "0";
                }
                if (m_frmPriceDef.txtOther2.Text.Length <= 0)
                {
                    m_frmPriceDef.txtOther2.Text = "0";
                }
                if (m_frmPriceDef.txtTon1.Text.Length <= 0)
                {
                    m_frmPriceDef.txtTon1.Text = "0";
                }
                if (m_frmPriceDef.txtTon2.Text.Length <= 0)
                {
                    m_frmPriceDef.txtTon2.Text = "0";
                }
                if (m_frmPriceDef.txtTon3.Text.Length <= 0)
                {
                    m_frmPriceDef.txtTon3.Text = "0";
                }
                if (m_frmPriceDef.txtTon4.Text.Length <= 0)
                {
                    m_frmPriceDef.txtTon4.Text = "0";
                }
                if (m_frmPriceDef.txtTon5.Text.Length <= 0)
                {
                    m_frmPriceDef.txtTon5.Text = "0";
                }
                if (m_frmPriceDef.txtLimitMoney.Text.Length <= 0)
                {
                    m_frmPriceDef.txtLimitMoney.Text = "0";
                }
                // Each price is shown with double.ToString in the current culture, so a later
                // double.Parse in GetEntityFromForm reads it back in the same format.
                m_frmPriceDef.txtPrice1.Text = (dBase1
                    + double.Parse(m_frmPriceDef.txtOther1.Text.Trim())
                    + double.Parse(m_frmPriceDef.txtOther2.Text.Trim())
                    + dBase1 * ((double)m_frmPriceDef.nucPriceRate.Value / 100 - 1)).ToString();
                m_frmPriceDef.txtPrice2.Text = (dBase2
                    + double.Parse(m_frmPriceDef.txtOther1.Text.Trim())
                    + double.Parse(m_frmPriceDef.txtOther2.Text.Trim())
                    + dBase2 * ((double)m_frmPriceDef.nucPriceRate.Value / 100 - 1)).ToString();
                m_frmPriceDef.txtPrice3.Text = (dBase3
                    + double.Parse(m_frmPriceDef.txtOther1.Text.Trim())
                    + double.Parse(m_frmPriceDef.txtOther2.Text.Trim())
                    + dBase3 * ((double)m_frmPriceDef.nucPriceRate.Value / 100 - 1)).ToString();
                m_frmPriceDef.txtPrice4.Text = (dBase4
                    + double.Parse(m_frmPriceDef.txtOther1.Text.Trim())
                    + double.Parse(m_frmPriceDef.txtOther2.Text.Trim())
                    + dBase4 * ((double)m_frmPriceDef.nucPriceRate.Value / 100 - 1)).ToString();
                m_frmPriceDef.txtPrice5.Text = (dBase5
                    + double.Parse(m_frmPriceDef.txtOther1.Text.Trim())
                    + double.Parse(m_frmPriceDef.txtOther2.Text.Trim())
                    + dBase5 * ((double)m_frmPriceDef.nucPriceRate.Value / 100 - 1)).ToString();
                m_frmPriceDef.txtPrice6.Text = (dBase6
                    + double.Parse(m_frmPriceDef.txtOther1.Text.Trim())
                    + double.Parse(m_frmPriceDef.txtOther2.Text.Trim())
                    + dBase6 * ((double)m_frmPriceDef.nucPriceRate.Value / 100 - 1)).ToString();
            }
            catch (Exception err)
            {
                // On any parse failure the message is shown and the control that raised the event
                // is reset to "0", which raises TextChanged and recomputes the prices from the
                // reset value.
                MessageBox.Show(err.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                ((Control)sender).Text = "0";
            }
        }
        /// <summary>
        /// Combo index k enables Ton1 to Ton k and Base2 to Base k+1. For example, index 2 enables
        /// Ton1, Ton2, Base2 and Base3. Index 0 leaves only Base1 editable, and the default case,
        /// which also covers −1 for no selection, enables every box. Disabled boxes keep their text
        /// and still enter the price formula.
        /// </summary>
        protected void cboPriceLen_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (m_frmPriceDef.cboPriceLen.SelectedIndex)
            {
                case 0:
                    {
                        m_frmPriceDef.txtTon1.Enabled = false;
                        m_frmPriceDef.txtBase2.Enabled = false;
                        m_frmPriceDef.txtTon2.Enabled = false;
                        m_frmPriceDef.txtBase3.Enabled = false;
                        m_frmPriceDef.txtTon3.Enabled = false;
                        m_frmPriceDef.txtBase4.Enabled = false;
                        m_frmPriceDef.txtTon4.Enabled = false;
                        m_frmPriceDef.txtBase5.Enabled = false;
                        m_frmPriceDef.txtTon5.Enabled = false;
                        m_frmPriceDef.txtBase6.Enabled = false;
                        break;
                    }
                case 1:
                    {
                        m_frmPriceDef.txtTon1.Enabled = true;
                        m_frmPriceDef.txtBase2.Enabled = true;
                        m_frmPriceDef.txtTon2.Enabled = false;
                        m_frmPriceDef.txtBase3.Enabled = false;
                        m_frmPriceDef.txtTon3.Enabled = false;
                        m_frmPriceDef.txtBase4.Enabled = false;
                        m_frmPriceDef.txtTon4.Enabled = false;
                        m_frmPriceDef.txtBase5.Enabled = false;
                        m_frmPriceDef.txtTon5.Enabled = false;
                        m_frmPriceDef.txtBase6.Enabled = false;
                        break;
                    }
                case 2:
                    {
                        m_frmPriceDef.txtTon1.Enabled = true;
                        m_frmPriceDef.txtBase2.Enabled = true;
                        m_frmPriceDef.txtTon2.Enabled = true;
                        m_frmPriceDef.txtBase3.Enabled = true;
                        m_frmPriceDef.txtTon3.Enabled = false;
                        m_frmPriceDef.txtBase4.Enabled = false;
                        m_frmPriceDef.txtTon4.Enabled = false;
                        m_frmPriceDef.txtBase5.Enabled = false;
                        m_frmPriceDef.txtTon5.Enabled = false;
                        m_frmPriceDef.txtBase6.Enabled = false;
                        break;
                    }
                case 3:
                    {
                        m_frmPriceDef.txtTon1.Enabled = true;
                        m_frmPriceDef.txtBase2.Enabled = true;
                        m_frmPriceDef.txtTon2.Enabled = true;
                        m_frmPriceDef.txtBase3.Enabled = true;
                        m_frmPriceDef.txtTon3.Enabled = true;
                        m_frmPriceDef.txtBase4.Enabled = true;
                        m_frmPriceDef.txtTon4.Enabled = false;
                        m_frmPriceDef.txtBase5.Enabled = false;
                        m_frmPriceDef.txtTon5.Enabled = false;
                        m_frmPriceDef.txtBase6.Enabled = false;
                        break;
                    }
                case 4:
                    {
                        m_frmPriceDef.txtTon1.Enabled = true;
                        m_frmPriceDef.txtBase2.Enabled = true;
                        m_frmPriceDef.txtTon2.Enabled = true;
                        m_frmPriceDef.txtBase3.Enabled = true;
                        m_frmPriceDef.txtTon3.Enabled = true;
                        m_frmPriceDef.txtBase4.Enabled = true;
                        m_frmPriceDef.txtTon4.Enabled = true;
                        m_frmPriceDef.txtBase5.Enabled = true;
                        m_frmPriceDef.txtTon5.Enabled = false;
                        m_frmPriceDef.txtBase6.Enabled = false;
                        break;
                    }
                default:
                    {
                        m_frmPriceDef.txtTon1.Enabled = true;
                        m_frmPriceDef.txtBase2.Enabled = true;
                        m_frmPriceDef.txtTon2.Enabled = true;
                        m_frmPriceDef.txtBase3.Enabled = true;
                        m_frmPriceDef.txtTon3.Enabled = true;
                        m_frmPriceDef.txtBase4.Enabled = true;
                        m_frmPriceDef.txtTon4.Enabled = true;
                        m_frmPriceDef.txtBase5.Enabled = true;
                        m_frmPriceDef.txtTon5.Enabled = true;
                        m_frmPriceDef.txtBase6.Enabled = true;
                        break;
                    }

            }
        }

        /// <summary>
        /// Same effect as btnCancel: the form closes and FormClosing runs.
        /// </summary>
        private void picClose_Click(object sender, EventArgs e)
        {
            m_frmPriceDef.Close();
        }

        /// <summary>
        /// Holds the press point inside the title label, negated, so adding it to the cursor's
        /// screen position gives the new form location.
        /// </summary>
        private Point m_clsMouseOff;
        /// <summary>
        /// True only between a left-button press and release on the title label; MouseMove moves
        /// the form only while it is set.
        /// </summary>
        private Boolean m_bLeftFlag;
        /// <summary>
        /// Ignored while maximized. A left press at (30, 8) in the label stores (−30, −8) and
        /// starts the drag.
        /// </summary>
        private void lblTitle_MouseDown(object sender, MouseEventArgs e)
        {
            if (m_frmPriceDef.WindowState == FormWindowState.Maximized)
            {
                return;
            }
            if (e.Button == MouseButtons.Left)
            {
                m_clsMouseOff = new Point(-e.X, -e.Y);
                m_bLeftFlag = true;
            }
        }

        /// <summary>
        /// With (−30, −8) stored and the cursor at screen point (500, 300), the form moves to (470,
        /// 292), so it keeps the same offset from the cursor as at the press.
        /// </summary>
        private void lblTitle_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_frmPriceDef.WindowState == FormWindowState.Maximized)
            {
                return;
            }
            if (m_bLeftFlag)
            {
                Point clsMousePos = Control.MousePosition;
                clsMousePos.Offset(m_clsMouseOff.X, m_clsMouseOff.Y);
                m_frmPriceDef.Location = clsMousePos;
            }
        }

        /// <summary>
        /// Clears the drag flag on release. While maximized the flag is left as it is.
        /// </summary>
        private void lblTitle_MouseUp(object sender, MouseEventArgs e)
        {
            if (m_frmPriceDef.WindowState == FormWindowState.Maximized)
            {
                return;
            }
            if (m_bLeftFlag)
            {
                m_bLeftFlag = false;
            }
        }
    }
}
