namespace valvivex.IntegraSIST.Host
{
    partial class Host
    {
        /// <summary>
        /// Variabile di progettazione necessaria.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ContextMenuStrip MenuServizio;
        private System.Windows.Forms.ToolStripMenuItem chiudiToolStripMenuItem;

        /// <summary>
        /// Pulire le risorse in uso.
        /// </summary>
        /// <param name="disposing">ha valore true se le risorse gestite devono essere eliminate, false in caso contrario.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Codice generato da Progettazione componenti

        /// <summary>
        /// Metodo necessario per il supporto della finestra di progettazione. Non modificare
        /// il contenuto del metodo con l'editor di codice.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Host));
            this.MenuServizio = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.chiudiToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuServizio.SuspendLayout();
            this.SuspendLayout();
            // 
            // MenuServizio
            // 
            this.MenuServizio.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.chiudiToolStripMenuItem});
            this.MenuServizio.Name = "MenuServizio";
            this.MenuServizio.Size = new System.Drawing.Size(110, 26);
            // 
            // chiudiToolStripMenuItem
            // 
            this.chiudiToolStripMenuItem.Name = "chiudiToolStripMenuItem";
            this.chiudiToolStripMenuItem.Size = new System.Drawing.Size(109, 22);
            this.chiudiToolStripMenuItem.Text = "Chiudi";
            this.chiudiToolStripMenuItem.Click += new System.EventHandler(this.chiudiToolStripMenuItem_Click);
            // 
            // Host
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(198, 0);
            this.ContextMenuStrip = this.MenuServizio;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BaseHost";
            this.Opacity = 0D;
            this.ShowInTaskbar = false;
            this.Text = "Integrazione SIST";            
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BaseHost_FormClosing);
            this.Load += new System.EventHandler(this.BaseHost_Load);
            this.ShowIcon = false;
            this.MenuServizio.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
