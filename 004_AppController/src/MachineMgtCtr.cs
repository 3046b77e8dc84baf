/*
 * Drives the machine management window: the constructor builds the form, opens the resource INI
 * file and a database handle, and wires the form's events to the handlers here. On load, captions
 * are read from the INI file and the list is filled from the Machine table. The create and modify
 * buttons hide this window while a modal machine definition dialog runs, then show it again and
 * reload the list. The device and database buttons open their dialogs on top. Each handler that
 * can fail shows the exception text in an error box.
 */
using System;
using System.Windows.Forms;
using System.Data.Common;
using Brametia.Files;
using Brametia.DBServer;
using App.View;
using Bus.Public;
using Bus.Entity;

namespace App.Controller
{
	public sealed class MachineMgtCtr
	{
		/// <summary>
		/// Created once per controller and exposed read-only, so callers show the window through
		/// MachineMgtForm.
		/// </summary>
		private frmMachineMgt		m_frmMachineMgt;
		public frmMachineMgt	MachineMgtForm
		{
			get{return m_frmMachineMgt;}
		}
		private IniFile				m_clsIniFile;
		private DbOperate			m_clsDbOperate;
		public MachineMgtCtr()
		{
			m_frmMachineMgt=new frmMachineMgt();
			FormCtr.LoadSpecialEfficacy(m_frmMachineMgt);
			
			m_clsIniFile=new IniFile(FileOperate.GetApplicationDir()+FileOper.ResFileName);
			m_clsDbOperate=ServerFactory.CreateB(DBOper.Server);

			// Caption and list setup are tied to Load, so they run when the form is first shown
			// rather than at construction.
			m_frmMachineMgt.Load +=new EventHandler(m_frmAccountMgt_Load);
			m_frmMachineMgt.btnReturn.Click +=new EventHandler(btnReturn_Click);
			m_frmMachineMgt.btnCreateMachine.Click +=new EventHandler(btnCreateMachine_Click);
			m_frmMachineMgt.btnModifyMachine.Click +=new EventHandler(btnModifyMachine_Click);
			m_frmMachineMgt.btnDeviceMgt.Click +=new EventHandler(btnDeviceMgt_Click);
			m_frmMachineMgt.btnDatabaseSet.Click +=new EventHandler(btnDatabaseSet_Click);
		}

		private void InitFormView()
		{
			// Captions come from the frmMachineMgt section of the INI file, keyed by control name.
			m_frmMachineMgt.Text=m_clsIniFile.ReadFile("frmMachineMgt","frmMachineMgt",
				"Load error!").Trim();
			m_frmMachineMgt.btnCreateMachine.Text =m_clsIniFile.ReadFile("frmMachineMgt","btnCreateMachine").Trim();
			m_frmMachineMgt.btnModifyMachine.Text =m_clsIniFile.ReadFile("frmMachineMgt","btnModifyMachine").Trim();
			m_frmMachineMgt.btnReturn.Text =m_clsIniFile.ReadFile("frmMachineMgt","btnReturn").Trim();
			m_frmMachineMgt.btnDeviceMgt.Text =m_clsIniFile.ReadFile("frmMachineMgt","btnDeviceMgt").Trim();
			m_frmMachineMgt.btnDatabaseSet.Text =m_clsIniFile.ReadFile("frmMachineMgt","btnDatabaseSet").Trim();
		}

		private void FillListView()
		{
			// Clearing first lets this run again after a dialog closes without duplicating rows.
			this.m_frmMachineMgt.lstvMachine.Items.Clear();
			using(DbDataReader dr=m_clsDbOperate.GetRecord("Machine","order by M_Id"))
			{
				while (dr.Read())
				{
					ListViewItem li=new ListViewItem();
					li=this.m_frmMachineMgt.lstvMachine.Items.Add(dr["M_Name"].ToString().Trim());
					li.ImageIndex=0;
					// The Tag keeps M_Id as text; the modify handler parses it back to an int, so
					// it must stay numeric.
					li.Tag=dr["M_Id"].ToString();
				}
			}
		}
		private void m_frmAccountMgt_Load(object sender, System.EventArgs e)
		{
			try
			{
				this.InitFormView();
				this.FillListView();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		private void btnReturn_Click(object sender, System.EventArgs e)
		{
			this.m_frmMachineMgt.Close();
		}

		private void btnDeviceMgt_Click(object sender, System.EventArgs e)
		{
			try
			{
				new DeviceMgtCtr().DeviceMgtForm.ShowDialog();
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		private void btnDatabaseSet_Click(object sender, System.EventArgs e)
		{
			try
			{
				new DatabaseSetCtr().DatabaseSetForm.ShowDialog();
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		private void btnCreateMachine_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Hiding the list while the modal dialog runs, then reloading, makes a newly
				// created machine appear as soon as this window returns.
				this.m_frmMachineMgt.Hide();
				MachineDefCtr machineDef=new MachineDefCreateCtr();
				machineDef.MachineDefForm.ShowDialog();
				this.m_frmMachineMgt.Show();
				FillListView();
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		private void btnModifyMachine_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Modify needs a selected row; with none, the Message1 text is shown and no dialog
				// opens.
				if (this.m_frmMachineMgt.lstvMachine.SelectedItems.Count<=0)
				{
					MessageBox.Show(m_clsIniFile.ReadFile("frmMachineMgt","Message1"),"",
						MessageBoxButtons.OK,MessageBoxIcon.Information);
					return;
				}
				this.m_frmMachineMgt.Hide();
				MachineDefCtr machineDef=new MachineDefModifyCtr();
				// Only the first selected row is used, and Id is assigned before ShowDialog, so
				// the value is in place before the dialog runs.
				machineDef.Id=int.Parse(this.m_frmMachineMgt.lstvMachine.SelectedItems[0].Tag.ToString().Trim());
				machineDef.MachineDefForm.ShowDialog();
				this.m_frmMachineMgt.Show();
				this.FillListView();
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}
	}
}
