/*
 * Drives the price definition form when a new price is being added. On load, the title and the
 * account kind name for m_iAccKindId are filled in first. Then a new price id and default field
 * values are set, and the meter object for that account kind adjusts the form. On OK, the inputs
 * are validated and the entity built from the form is inserted with an operator log row in one
 * transaction. A differential backup follows when DBOper.IsServer is true, and the form closes
 * after a success message.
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
    /// 新增价格定义的控制类
    /// </summary>
    public sealed class PriceDefCreateCtr : PriceDefCtr
    {

        /// <summary>
        /// Fills the parts that depend on m_iAccKindId; the account kind name written to
        /// txtAccountKind here is read back by SetFormView, so this method has to run first.
        /// </summary>
        protected override void InitFormView()
        {
            base.InitFormView();
            m_frmPriceDef.lblTitle.Text = m_clsIniFile.ReadFile("frmPriceDef", "frmPriceDefCreate");
            m_frmPriceDef.txtAccountKind.Text = AccountKindEntityCtr.IdToName(m_iAccKindId).Trim();
        }

        /// <summary>
        /// The new id is one above the largest P_Id in Price, with 0 passed as the fallback for
        /// GetMaxValue; a largest id of 41 gives 42, and a returned 0 gives 1.
        /// </summary>
        protected override void SetFormView()
        {
            //得出一个新的PriceId
            m_iPriceId = (int)m_clsDbOperate.GetMaxValue("Price", "P_Id", 0) + 1;
            //初始化界面
            m_frmPriceDef.txtId.Tag = 1;
            // The id is only displayed here; the entity saved later is built from the form by
            // GetEntityFromForm.
            m_frmPriceDef.txtId.Text = m_iPriceId.ToString();                       //价格Id
            m_frmPriceDef.txtName.Text = "";                                        //价格名称
            // Defaults for a new price: a postpay limit of 9999, an empty purchase lower bound,
            // every other tier field at 0, a rate of 100 and the first entry of each combo box.
            m_frmPriceDef.txtLimitMoney.Text = "9999";                              //后付费限额
            m_frmPriceDef.txtBase1.Text = "";                                       //购气量下限：0.0表示不限    
            m_frmPriceDef.txtBase2.Text = "0";                                        //基数1：0.0表示不限
            m_frmPriceDef.txtBase3.Text = "0";                                        //基数2：0.0表示不限
            m_frmPriceDef.txtBase4.Text = "0";                                        //基数3：0.0表示不限
            m_frmPriceDef.txtBase5.Text = "0";                                        //基数4：0.0表示不限
            m_frmPriceDef.txtBase6.Text = "0";                                        //基数5：0.0表示不限
            m_frmPriceDef.txtTon1.Text = "0";                                       //气量1
            m_frmPriceDef.txtTon2.Text = "0";                                       //气量2
            m_frmPriceDef.txtTon3.Text = "0";                                       //气量3
            m_frmPriceDef.txtTon4.Text = "0";                                       //气量4
            m_frmPriceDef.txtTon5.Text = "0";                                       //气量5
            m_frmPriceDef.txtOther1.Text = "0";                                     //其它1
            m_frmPriceDef.txtOther2.Text = "0";                                     //其它2                 
            m_frmPriceDef.txtPrice1.Text = "0";                                     //燃气单价1
            m_frmPriceDef.txtPrice2.Text = "0";                                     //燃气单价2
            m_frmPriceDef.txtPrice3.Text = "0";                                     //燃气单价3
            m_frmPriceDef.txtPrice4.Text = "0";                                     //燃气单价4
            m_frmPriceDef.txtPrice5.Text = "0";                                     //燃气单价5
            m_frmPriceDef.txtPrice6.Text = "0";                                     //燃气单价6
            m_frmPriceDef.nucPriceRate.Value = 100;                                 //燃气比例
            m_frmPriceDef.cboPriceLen.SelectedIndex = 0;
            // All five date pickers start at the current moment.
            m_frmPriceDef.dtpPriceDate.Value = System.DateTime.Now;
            m_frmPriceDef.dtpOpen.Value = System.DateTime.Now;
            m_frmPriceDef.dtpBegin.Value = System.DateTime.Now;                     //开始日期
            m_frmPriceDef.dtpEnd.Value = System.DateTime.Now;                       //结束日期
            m_frmPriceDef.dtClose.Value = System.DateTime.Now;
            m_frmPriceDef.cboEleLevel.SelectedIndex = 0;                            //用电等级
            m_frmPriceDef.txtEleRate.Text = "1";                                    //用电比例
            m_frmPriceDef.txtLowMoney.Text = "0";                                   //保底气费
            m_frmPriceDef.txtLowAmount.Text = "0";                                  //最低购气量

            //根据用户类型得出计量id;创建计量类
            int iMeterId = int.Parse(m_clsDbOperate.GetFieldValue("AccountKind", "AK_MeterId", "AK_Name", "=",
                m_clsDbOperate.ToDbString(m_frmPriceDef.txtAccountKind.Text.Trim()), "-1"));
            // iMeterId comes from the AccountKind row whose name matches txtAccountKind, or is -1
            // when no row matches; the resulting meter object then adjusts the form through
            // SetViewForm.
            Meter_Base clsMeter = MeterFactoty.Create(iMeterId);
            clsMeter.SetViewForm(m_frmPriceDef);
        }

        /// <summary>
        /// Base checks run first; adding then refuses any name already present in Price, because a
        /// new record may not share a name with a stored one.
        /// </summary>
        protected override bool CheckText()
        {
            //检查基类验证是否通过
            if (!base.CheckText())
            {
                return false;
            }
            //检查价格是否存在,存在提示
            if (m_clsDbOperate.CheckRecord("Price", "P_Name", "=",
                m_clsDbOperate.ToDbString(m_frmPriceDef.txtName.Text.Trim())))
            {
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message3"), "",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        /// <summary>
        /// InitFormView must precede SetFormView because the latter reads the account kind name the
        /// former writes; any exception is shown in an error box and the form stays open.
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
                    // The price insert and the operator log row share one transaction, so either
                    // both are stored or, through the rollback below, neither is.
                    DBOper.Server.Transaction = DBOper.Server.Conection.BeginTransaction();
                    PriceEntityCtr.Insert(prEntity);
                    // The log entry records the current operator's id with the AddMeterType log
                    // kind.
                    OperatorEntityCtr.Insert(OperatorEntityCtr.CurOperator.Id, (int)BusEnum.BusLogType.AddMeterType);
                    DBOper.Server.Transaction.Commit();
                }
                catch (System.Exception ErrDb)
                {
                    MessageBox.Show(ErrDb.Message, "",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // After the rollback the method returns, so no backup runs and the form stays
                    // open for correction.
                    DBOper.Server.Transaction.Rollback();
                    return;
                }

                //数据库差异备份
                if (DBOper.IsServer)
                {
                    // Runs only after a successful commit; an exception from it reaches the outer
                    // catch, so the success message is not shown and the form stays open even
                    // though the price is already saved.
                    m_clsDbOperate.BackupByDiff(DBOper.DatabaseName, DBOper.DiffBackupName);
                }

                //提示保存成功
                MessageBox.Show(m_clsIniFile.ReadFile("frmPriceDef", "Message2"), "",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // The form closes only after the user dismisses the success message.
                m_frmPriceDef.Close();
            }
            catch (System.Exception Err)
            {
                MessageBox.Show(Err.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
