/*
 * A dialog that asks for an invoice number, plus a twelve-digit invoice code whose box and label
 * are hidden. It accepts the entry only if it is well formed, not already in the Invoice table and
 * not below the values suggested on load. The Load handler fills the boxes from the newest Invoice
 * row and keeps those values as lower bounds. OK then checks length, digits, code duplicates, the
 * code bound, number duplicates in both number columns and the number bound, in that order, and
 * closes the form only when all of them pass.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data.Common;
using Brametia.DBServer;

namespace Bus.Customer
{
    public class frmInputInvoice : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;

        public System.Windows.Forms.TextBox txtInvoiceCode;
        public System.Windows.Forms.Label lblInvoiceCode;
        public System.Windows.Forms.TextBox txtInvoiceNo;
        public System.Windows.Forms.Label lblInvoiceNo;
         
        public Button btnCancel;
        public Button btnOk;

        /// <summary>
        /// These fields hold the accepted code and number after OK closes the form. They stay "0"
        /// if the form is cancelled before any OK, and a refused OK sets both to "".
        /// </summary>
        public string m_sCurInvoiceCode = "0";
        public string m_sCurInvoiceNo = "0";

        private DbOperate m_clsDbOperate;

        /// <summary>
        /// These are set from the filled boxes in the Load handler's finally block, and OK uses
        /// them as the lowest code and number it accepts.
        /// </summary>
        private string m_sLastInvoiceCode = "0";//最近一次的发票代码
        private string m_sLastInvoiceNo = "0";//最近一次的发票编号

        public frmInputInvoice()
        {
            InitializeComponent();
            // The database connection serves both the pre-fill in Load and the duplicate checks in
            // OK.
            m_clsDbOperate = ServerFactory.CreateB(Bus.Public.DBOper.Server);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                // An empty box and a wrong length give the same message: twelve digits for the
                // code and eight for the number.
                if (txtInvoiceCode.Text.Trim().Length <= 0)
                {
                    MessageBox.Show("发票代码输入必须为12位阿拉伯数字!");
                    return;
                }
                if (txtInvoiceNo.Text.Trim().Length <= 0)
                {
                    MessageBox.Show("发票编号输入必须为8位阿拉伯数字!");
                    return;
                }
                if (txtInvoiceCode.Text.Trim().Length != 12)
                {
                    MessageBox.Show("发票代码输入必须为12位阿拉伯数字!");
                    return;
                }
                if (txtInvoiceNo.Text.Trim().Length != 8)
                {
                    MessageBox.Show("发票编号输入必须为8位阿拉伯数字!");
                    return;
                }
                try
                {
                    // Parsing only checks that the text is numeric; the parsed value is thrown
                    // away.
                    long lTemp = long.Parse(txtInvoiceCode.Text.Trim());
                }
                catch
                {
                    MessageBox.Show("发票代码输入必须为12位阿拉伯数字!");
                    return;
                }
                try
                {
                    long lTemp = long.Parse(txtInvoiceNo.Text.Trim());
                }
                catch
                {
                    MessageBox.Show("发票编号输入必须为8位阿拉伯数字!");
                    return;
                }

                m_sCurInvoiceCode = txtInvoiceCode.Text.Trim();
                m_sCurInvoiceNo = txtInvoiceNo.Text.Trim();

                //判断发票代码是否已经打印
                using (DbDataReader drRead = m_clsDbOperate.GetRecord("Invoice", "*","InvoiceCode", "=", m_clsDbOperate.ToDbString(m_sCurInvoiceCode),"order by Id DESC"))
                {
                    // A code that already exists is accepted when it equals the pre-filled code,
                    // so continuing with the current code passes and only an older, different code
                    // is refused.
                    if (drRead.Read() && m_sCurInvoiceCode != m_sLastInvoiceCode)
                    {
                        m_sCurInvoiceCode = "";
                        m_sCurInvoiceNo = "";
                        MessageBox.Show("本次输入的发票代码已经存在,不能重复输入!");
                        return;
                    }
                }

                // Compares the codes as numbers, so "000000000005" against "000000000012" compares
                // 5 with 12.
                if (long.Parse(m_sLastInvoiceCode) > long.Parse(m_sCurInvoiceCode))
                {
                    m_sCurInvoiceCode = "";
                    m_sCurInvoiceNo = "";
                    MessageBox.Show("本次输入的发票代码不能比上次输入的要小!");
                    return;
                }

                //判断发票编号是否已经打印
                using (DbDataReader drRead = m_clsDbOperate.GetRecord("Invoice", "*","BaseInvoiceNo", "=", m_clsDbOperate.ToDbString(m_sCurInvoiceNo), "order by Id DESC"))
                {
                    // A number already stored as BaseInvoiceNo is refused here, and the next query
                    // refuses one stored as OtherInvoiceNo.
                    if (drRead.Read())
                    {
                        m_sCurInvoiceCode = "";
                        m_sCurInvoiceNo = "";
                        MessageBox.Show("本次输入的发票编号已经存在,不能重复输入!");
                        return;
                    }
                }

                using (DbDataReader drRead = m_clsDbOperate.GetRecord("Invoice", "*","OtherInvoiceNo", "=", m_clsDbOperate.ToDbString(m_sCurInvoiceNo), "order by Id DESC"))
                {
                    if (drRead.Read())
                    {
                        m_sCurInvoiceCode = "";
                        m_sCurInvoiceNo = "";
                        MessageBox.Show("本次输入的发票编号已经存在,不能重复输入!");
                        return;
                    }

                }
                // With a pre-filled "00000042", an entry of "00000041" is refused, while
                // "00000042" or higher passes.
                if (long.Parse(m_sLastInvoiceNo) > long.Parse(m_sCurInvoiceNo))
                {
                    m_sCurInvoiceCode = "";
                    m_sCurInvoiceNo = "";
                    MessageBox.Show("本次输入的发票号码不能比上次输入的要小!");
                    return;
                }
                // This line is reached only after every check has passed, and it leaves the
                // accepted values in the public fields.
                this.Close();
            }
            catch
            {
            }
        }

        private void frmInputInvoice_Load(object sender, EventArgs e)
        {
            try
            {
                // The row with the highest Id is taken as the newest invoice and used as the
                // reference.
                using (DbDataReader drRead = m_clsDbOperate.GetRecord("Invoice", "*","order by Id DESC"))
                {
                    if (drRead.Read())
                    {
                        txtInvoiceCode.Text = long.Parse(drRead["InvoiceCode"].ToString()).ToString("D12").Trim();
                        // Suggests the number after the last OtherInvoiceNo, so 41 becomes
                        // "00000042"; the code keeps its value, padded to twelve digits.
                        txtInvoiceNo.Text = (long.Parse(drRead["OtherInvoiceNo"].ToString()) + 1).ToString("D8").Trim();
                    }
                    else
                    {
                        // An empty Invoice table starts both the code and the number at 1, padded
                        // to their lengths.
                        txtInvoiceCode.Text = "000000000001";
                        txtInvoiceNo.Text = "00000001";
                    }
                }
            }
            catch
            {
                // These fixed values are used when reading or parsing the newest row throws.
                txtInvoiceCode.Text = "153001114931";
                txtInvoiceNo.Text = "00000000";
                return;
            }
            finally
            {
                // The finally block runs even after the return in catch, so the lower bounds
                // always match what the boxes show.
                m_sLastInvoiceCode = txtInvoiceCode.Text.Trim();
                m_sLastInvoiceNo = txtInvoiceNo.Text.Trim();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }



        

        #region Windows 窗体设计器生成的代码

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer's components are released only when the form is disposed explicitly,
            // not from a finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// 设计器支持所需的方法 - 不要使用代码编辑器 
        /// 修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmInputInvoice));
            this.txtInvoiceCode = new System.Windows.Forms.TextBox();
            this.lblInvoiceCode = new System.Windows.Forms.Label();
            this.txtInvoiceNo = new System.Windows.Forms.TextBox();
            this.lblInvoiceNo = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // txtInvoiceCode
            // 
            this.txtInvoiceCode.BackColor = System.Drawing.Color.White;
            this.txtInvoiceCode.Location = new System.Drawing.Point(89, 133);
            this.txtInvoiceCode.MaxLength = 12;
            this.txtInvoiceCode.Name = "txtInvoiceCode";
            this.txtInvoiceCode.Size = new System.Drawing.Size(201, 21);
            this.txtInvoiceCode.TabIndex = 60;
            this.txtInvoiceCode.Visible = false;
            // 
            // lblInvoiceCode
            // 
            this.lblInvoiceCode.AutoSize = true;
            this.lblInvoiceCode.BackColor = System.Drawing.Color.Transparent;
            this.lblInvoiceCode.Location = new System.Drawing.Point(86, 118);
            this.lblInvoiceCode.Name = "lblInvoiceCode";
            this.lblInvoiceCode.Size = new System.Drawing.Size(53, 12);
            this.lblInvoiceCode.TabIndex = 59;
            this.lblInvoiceCode.Text = "发票代码";
            this.lblInvoiceCode.Visible = false;
            // 
            // txtInvoiceNo
            // 
            this.txtInvoiceNo.Location = new System.Drawing.Point(90, 25);
            this.txtInvoiceNo.MaxLength = 8;
            this.txtInvoiceNo.Name = "txtInvoiceNo";
            this.txtInvoiceNo.Size = new System.Drawing.Size(201, 21);
            this.txtInvoiceNo.TabIndex = 62;
            // 
            // lblInvoiceNo
            // 
            this.lblInvoiceNo.AutoSize = true;
            this.lblInvoiceNo.BackColor = System.Drawing.Color.Transparent;
            this.lblInvoiceNo.Location = new System.Drawing.Point(87, 10);
            this.lblInvoiceNo.Name = "lblInvoiceNo";
            this.lblInvoiceNo.Size = new System.Drawing.Size(53, 12);
            this.lblInvoiceNo.TabIndex = 61;
            this.lblInvoiceNo.Text = "发票编号";
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.White;
            this.btnCancel.Font = new System.Drawing.Font("Tahoma", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.ForeColor = System.Drawing.Color.Black;
            this.btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("btnCancel.Image")));
            this.btnCancel.Location = new System.Drawing.Point(209, 66);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(95, 31);
            this.btnCancel.TabIndex = 119;
            this.btnCancel.Text = "取消";
            this.btnCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            this.btnOk.BackColor = System.Drawing.Color.White;
            this.btnOk.Font = new System.Drawing.Font("Tahoma", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOk.ForeColor = System.Drawing.Color.Black;
            this.btnOk.Image = ((System.Drawing.Image)(resources.GetObject("btnOk.Image")));
            this.btnOk.Location = new System.Drawing.Point(83, 65);
            this.btnOk.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(95, 32);
            this.btnOk.TabIndex = 118;
            this.btnOk.Text = "确定";
            this.btnOk.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnOk.UseVisualStyleBackColor = false;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // frmInputInvoice
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(429, 113);
            this.ControlBox = false;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.txtInvoiceNo);
            this.Controls.Add(this.lblInvoiceNo);
            this.Controls.Add(this.txtInvoiceCode);
            this.Controls.Add(this.lblInvoiceCode);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmInputInvoice";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "票据编号输入";
            this.Load += new System.EventHandler(this.frmInputInvoice_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
