/*
 * Drives the same price definition form for changing an existing price, identified by m_iPriceId,
 * which has to be set before the form loads. On load, the title is set and the account kind name
 * is found through the price's P_AccKindId and locked. Then each column of the stored price row is
 * copied into the controls, and the meter object for that account kind adjusts the form. On OK,
 * validation lets the record keep its own name but rejects a name another row already uses. The
 * update and an operator log row are then written in one transaction, followed by a differential
 * backup when DBOper.IsServer is true.
 */
using System;
using App.View;
using System.Windows.Forms;
using Brametia.DBServer;
using Bus.Entity;
using Bus.Meter;
using Bus.Public;

namespace App.Controller
{
    /// <summary>
    /// 修改价格定义的控制类
    /// </summary>
    public sealed class PriceDefModifyCtr : PriceDefCtr
    {
        /// <summary>
        /// Joins Price and AccountKind on P_AccKindId = AK_Id for the row whose P_Id equals
        /// m_iPriceId and shows its AK_Name; an empty string is the fallback when nothing matches.
        /// </summary>
        protected override void InitFormView()
        {
            base.InitFormView();
            m_frmPriceDef.lblTitle.Text = m_clsIniFile.ReadFile("frmPriceDef", "frmPriceDefModify");
            // The account kind box is disabled so an existing price keeps its kind; SetFormView
            // later uses this name to pick the meter.
            m_frmPriceDef.txtAccountKind.Enabled = false;
            //从数据库将数据读出
            m_frmPriceDef.txtAccountKind.Text =
                m_clsDbOperate.GetFieldValue(new string[] { "Price", "AccountKind" }, "AK_Name",
                        new string[] { "P_AccKindId", "P_Id" }, new string[] { "=", "=" }, new string[] { "AK_Id" ,m_iPriceId.ToString()}, new string[] { "and", "" }, "").Trim();
        }

        protected override void SetFormView()
        {
            // Reads the Price row for m_iPriceId; the using block closes the reader before the
            // meter lookup below runs its own query. If no row is found, the controls keep
            // whatever values they already held.
            using (System.Data.Common.DbDataReader clsrRead = m_clsDbOperate.GetRecord("Price", "*", "P_Id", "=",
                m_iPriceId.ToString(), "order by P_Id"))
            {
                //初始化界面
                if (clsrRead.Read())
                {
                    // Creation sets this Tag to 1, while here it carries the stored P_Enabled
                    // text.
                    m_frmPriceDef.txtId.Tag = clsrRead["P_Enabled"].ToString().Trim();
                    m_frmPriceDef.txtId.Text = clsrRead["P_Id"].ToString().Trim();                                       //价格Id
                    m_frmPriceDef.txtName.Text = clsrRead["P_Name"].ToString().Trim();                                   //价格名称
                    m_frmPriceDef.nucPriceRate.Value =decimal.Parse(clsrRead["P_PriceRate"].ToString().Trim());          //燃气比例
                    // Numeric columns pass through double.Parse and back to text, which normalises
                    // their display, so a stored 9999.00 appears as 9999; an empty or non-numeric
                    // value throws and ends loading through the Load handler's catch.
                    m_frmPriceDef.txtLimitMoney.Text = double.Parse(clsrRead["P_LimitMoney"].ToString().Trim()).ToString();        //后付费限额
                    m_frmPriceDef.txtBase1.Text = double.Parse(clsrRead["P_Base1"].ToString().Trim()).ToString();                  //购气量下限：0.0表示不限   
                    m_frmPriceDef.txtOther1.Text = double.Parse(clsrRead["P_Other1"].ToString().Trim()).ToString();                //其它1
                    m_frmPriceDef.txtOther2.Text = double.Parse(clsrRead["P_Other2"].ToString().Trim()).ToString();                //其它2                                                        
                    //价格类型
                    m_frmPriceDef.txtTon1.Text = double.Parse(clsrRead["P_Ton1"].ToString().Trim()).ToString();                    //气量1
                    m_frmPriceDef.txtTon2.Text = double.Parse(clsrRead["P_Ton2"].ToString().Trim()).ToString();                    //气量2
                    m_frmPriceDef.txtTon3.Text = double.Parse(clsrRead["P_Ton3"].ToString().Trim()).ToString();                    //气量3
                    m_frmPriceDef.txtTon4.Text = double.Parse(clsrRead["P_Ton4"].ToString().Trim()).ToString();                    //气量4
                    m_frmPriceDef.txtTon5.Text = double.Parse(clsrRead["P_Ton5"].ToString().Trim()).ToString();                    //气量5
                    //价格类型
                    m_frmPriceDef.txtBase2.Text = double.Parse(clsrRead["P_Base2"].ToString().Trim()).ToString();                  //基数1：0.0表示不限
                    m_frmPriceDef.txtBase3.Text = double.Parse(clsrRead["P_Base3"].ToString().Trim()).ToString();                  //基数2：0.0表示不限
                    m_frmPriceDef.txtBase4.Text = double.Parse(clsrRead["P_Base4"].ToString().Trim()).ToString();                  //基数3：0.0表示不限
                    m_frmPriceDef.txtBase5.Text = double.Parse(clsrRead["P_Base5"].ToString().Trim()).ToString();                  //基数4：0.0表示不限
                    m_frmPriceDef.txtBase6.Text = double.Parse(clsrRead["P_Base6"].ToString().Trim()).ToString();                  //基数5：0.0表示不限
                    m_frmPriceDef.txtPrice1.Text = double.Parse(clsrRead["P_Price1"].ToString().Trim()).ToString();                //气量单价1
                    m_frmPriceDef.txtPrice2.Text = double.Parse(clsrRead["P_Price2"].ToString().Trim()).ToString();                //气量单价2
                    m_frmPriceDef.txtPrice3.Text = double.Parse(clsrRead["P_Price3"].ToString().Trim()).ToString();                //气量单价3
                    m_frmPriceDef.txtPrice4.Text = double.Parse(clsrRead["P_Price4"].ToString().Trim()).ToString();                //气量单价4
                    m_frmPriceDef.txtPrice5.Text = double.Parse(clsrRead["P_Price5"].ToString().Trim()).ToString();                //气量单价5
                    m_frmPriceDef.txtPrice6.Text = double.Parse(clsrRead["P_Price6"].ToString().Trim()).ToString();                //气量单价6
                    // P_PriceLen counts prices from 1 while the combo box index starts at 0, so a
                    // stored 3 selects index 2.
                    m_frmPriceDef.cboPriceLen.SelectedIndex = int.Parse(clsrRead["P_PriceLen"].ToString().Trim()) - 1;    //几个价格
                    m_frmPriceDef.dtpPriceDate.Value =System.DateTime.Parse(clsrRead["P_PriceDate"].ToString().Trim());
                    m_frmPriceDef.dtpOpen.Value = System.DateTime.Parse(clsrRead["P_OpenDate"].ToString().Trim());
                    m_frmPriceDef.dtpBegin.Value = System.DateTime.Parse(clsrRead["P_BeginDate"].ToString().Trim());            //开始日期
                    m_frmPriceDef.dtpEnd.Value = System.DateTime.Parse(clsrRead["P_EndDate"].ToString().Trim());                //结束日期
                    m_frmPriceDef.dtClose.Value = System.DateTime.Parse(clsrRead["P_CloseDate"].ToString().Trim());
                    // P_EleLevel is used directly as the index, with no offset.
                    m_frmPriceDef.cboEleLevel.SelectedIndex = int.Parse(clsrRead["P_EleLevel"].ToString().Trim());              //用电等级
                    // These two rates are copied as trimmed text without numeric parsing.
                    m_frmPriceDef.txtOpenRate.Text = clsrRead["P_OpenRate"].ToString().Trim();
                    m_frmPriceDef.txtEleRate.Text = clsrRead["P_EleRate"].ToString().Trim();                                    //用电比例
                    // A P_Order of 0 checks rdoNo; any other value checks rdoYes.
                    if ((int)clsrRead["P_Order"] == 0)
                    {
                        m_frmPriceDef.rdoNo.Checked = true;
                    }
                    else
                    {
                        m_frmPriceDef.rdoYes.Checked = true;
                    }                    
                    m_frmPriceDef.txtLowAmount.Text = double.Parse(clsrRead["P_LowAmount"].ToString().Trim()).ToString();       //最低购气量
                    m_frmPriceDef.txtLowMoney.Text = double.Parse(clsrRead["P_LowMoney"].ToString().Trim()).ToString();          //保底气费
                }//if
            }
            //根据用户类型得出计量id;创建计量类
            int iMeterId = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId", "AK_Name", "=",
                m_clsDbOperate.ToDbString(m_frmPriceDef.txtAccountKind.Text.Trim()), "-1"));
            // As in creation, AK_MeterId for the shown name, or -1 when no row matches, picks the
            // meter object that adjusts the form.
            Meter_Base clsMeter = MeterFactoty.Create(iMeterId);
            clsMeter.SetViewForm(m_frmPriceDef);
        }

        /// <summary>
        /// Base checks run first; the duplicate-name check below applies only when the name has
        /// changed.
        /// </summary>
        protected override bool CheckText()
        {
            //检查基类验证是否通过
            if (!base.CheckText())
            {
                return false;
            }
            //检查名称是否修改
            if (m_frmPriceDef.txtName.Text.Trim() ==
                m_clsDbOperate.GetFieldValue("Price", "P_Name", "P_Id", "=", m_frmPriceDef.txtId.Text.ToString(), ""))
            {
                // The name equals the one stored for the id in txtId, so no further check is
                // needed; without this step a record would be reported as clashing with its own
                // name.
                return true;
            }

            //名称已修改，检查价格是否存在,存在提示
            if (m_clsDbOperate.CheckRecord("Price", "P_Name", "=",
                m_clsDbOperate.ToDbString(m_frmPriceDef.txtName.Text.Trim())))
            {
                // Reached only when the name was changed to one that another Price row already
                // holds.
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message3"), "",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            return true;
        }

        /// <summary>
        /// InitFormView must run first because SetFormView reads the account kind name it writes;
        /// any exception is shown in an error box.
        /// </summary>
        protected override void m_frmPricerDef_Load(object sender, EventArgs e)
        {
            try
            {
                //初始化界面
                InitFormView();
                //初始化数据
                SetFormView();
            }
            catch (System.Exception Err)
            {
                MessageBox.Show(Err.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        protected override void btnOk_Click(object sender, System.EventArgs e)
        {
            try
            {
                PriceEntity prEntity = new PriceEntity();
                //检查参数
                if (!CheckText())
                {
                    return;
                }
                //得到实体
                prEntity = GetEntityFromForm();
                

                //向数据库中存盘
                try
                {
                    // The update and the log row share one transaction, with ModMeterType as the
                    // log kind, so both are stored or neither is.
                    DBOper.Server.Transaction = DBOper.Server.Conection.BeginTransaction();
                    PriceEntityCtr.Update(prEntity);
                    OperatorEntityCtr.Insert(OperatorEntityCtr.CurOperator.Id, (int)BusEnum.BusLogType.ModMeterType);
                    DBOper.Server.Transaction.Commit();
                }
                catch (System.Exception ErrDb)
                {
                    MessageBox.Show(ErrDb.Message, "",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // After the rollback nothing else runs, and the form stays open with the
                    // user's edits.
                    DBOper.Server.Transaction.Rollback();
                    return;
                }

                //数据库差异备份
                if (DBOper.IsServer)
                {
                    // Runs only after the commit; an exception from it reaches the outer catch, so
                    // the form stays open even though the update is saved.
                    m_clsDbOperate.BackupByDiff(DBOper.DatabaseName, DBOper.DiffBackupName);
                }

                //提示保存成功
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message4"), "",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // The success text is read from Message4 rather than creation's Message2, and the
                // form closes only after that message is dismissed.
                m_frmPriceDef.Close();
            }
            catch (System.Exception Err)
            {
                MessageBox.Show(Err.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
