/*
 * Embeds a Mogre 3D renderer in a WinForms control and keeps its scene in step with the xx mesh
 * files and xa animation and morph files the main form has open. loadXX builds one mesh converter
 * per xx subfile and hangs its root node on the scene. AddMesh and RemoveMesh then attach and
 * detach single entities. loadXA builds animation and morph converters and applies them to every
 * mesh already attached, and AddMesh applies every loaded animation and morph to a newly attached
 * mesh, so xx and xa files can arrive in either order. Each converter gets a namespace string from
 * getNamespace that stays reserved until it is unloaded, and a 10 ms timer advances playing clips
 * and redraws.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using System.IO;
using Mogre;
using SB3Utility.Properties;

namespace SB3Utility
{
    /// <summary>
    /// Owns every Ogre object it creates. The upper pane hosts the render control and the fixed
    /// lower pane holds display options, and each option writes through to the renderer. Public
    /// entry points check renderer for null and report errors instead of throwing, so a failed Ogre
    /// start leaves a control that simply does nothing.
    /// </summary>
    public class RendererView : UserControl
    {
        private System.ComponentModel.IContainer components;
        public System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Button buttonCenterView;
        private System.Windows.Forms.CheckBox checkBoxEnabled;
        private System.Windows.Forms.CheckBox checkBoxWireframe;
        private System.Windows.Forms.CheckBox checkBoxShowBoundingBox;
        private System.Windows.Forms.NumericUpDown numericDiffuseLight;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown numericSpecularLight;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox checkBoxNormals;
        /// <summary>
        /// Panel2 starts collapsed. Panel1 receives the OgreRenderer control in the Load handler,
        /// and setLocation centres the renderer against this panel's size.
        /// </summary>
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.CheckBox checkBoxBones;
        private System.Windows.Forms.CheckBox checkBoxCulling;

        /// <summary>
        /// Used to reach the per-subfile xx and xa views, which supply playback settings and
        /// receive keyframe numbers.
        /// </summary>
        Form1 mainForm;
        /// <summary>
        /// Stays null if Ogre creation fails and is set back to null by customDispose. Every helper
        /// that touches the scene checks it first.
        /// </summary>
        OgreRenderer renderer;
        /// <summary>
        /// Created in the Load handler only after the renderer has been built.
        /// </summary>
        System.Windows.Forms.Timer timer;

        /// <summary>
        /// One mesh converter per loaded xx subfile. Add throws on a subfile that is already
        /// present, and loadXX's catch blocks report that.
        /// </summary>
        SortedDictionary<ppSubfile, Ogre.MeshConverter> converterXXDic = new SortedDictionary<ppSubfile, Ogre.MeshConverter>(ppSubfileComparer);
        /// <summary>
        /// One entry per loaded xa subfile that has an animation section. The entry tracks that
        /// file's selected clip and playhead.
        /// </summary>
        SortedDictionary<ppSubfile, AnimationRef> animationRefDic = new SortedDictionary<ppSubfile, AnimationRef>(ppSubfileComparer);
        /// <summary>
        /// One entry per loaded xa subfile that has a morph section, holding the keyframe chosen
        /// for each morph clip.
        /// </summary>
        SortedDictionary<ppSubfile, MorphRef> morphRefDic = new SortedDictionary<ppSubfile, MorphRef>(ppSubfileComparer);
        /// <summary>
        /// Source of the numbers getNamespace builds prefixes from.
        /// </summary>
        Random random = new Random();
        /// <summary>
        /// Prefixes now in use by live converters. The unload paths remove a prefix when its
        /// converter is disposed, so the number can be handed out again.
        /// </summary>
        List<string> namespaces = new List<string>();

        /// <summary>
        /// Designer size becomes the minimum size. Ogre itself is only created later, in the Load
        /// event.
        /// </summary>
        public RendererView(Form1 mainForm)
        {
            // Must be set before InitializeComponent, because applying the saved check state there
            // can raise checkBoxEnabled_CheckedChanged, which reads mainForm's view dictionaries.
            this.mainForm = mainForm;
            InitializeComponent();
            this.MinimumSize = this.Size;
            this.Dock = DockStyle.Fill;
            this.Load += new EventHandler(RendererView_Load);
        }

        /// <summary>
        /// Designer layout. Each option control is bound to a Settings property with
        /// OnPropertyChanged updates, so a change is written to settings at once, and its change
        /// handler forwards the value to the renderer. Values applied here reach handlers that find
        /// renderer still null and do nothing.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RendererView));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.checkBoxShowBoundingBox = new System.Windows.Forms.CheckBox();
            this.checkBoxBones = new System.Windows.Forms.CheckBox();
            this.checkBoxNormals = new System.Windows.Forms.CheckBox();
            this.checkBoxWireframe = new System.Windows.Forms.CheckBox();
            this.numericSpecularLight = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.numericDiffuseLight = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonCenterView = new System.Windows.Forms.Button();
            this.checkBoxEnabled = new System.Windows.Forms.CheckBox();
            this.checkBoxCulling = new System.Windows.Forms.CheckBox();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericSpecularLight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericDiffuseLight)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.checkBoxShowBoundingBox);
            this.splitContainer1.Panel2.Controls.Add(this.checkBoxBones);
            this.splitContainer1.Panel2.Controls.Add(this.checkBoxNormals);
            this.splitContainer1.Panel2.Controls.Add(this.checkBoxWireframe);
            this.splitContainer1.Panel2.Controls.Add(this.numericSpecularLight);
            this.splitContainer1.Panel2.Controls.Add(this.label2);
            this.splitContainer1.Panel2.Controls.Add(this.numericDiffuseLight);
            this.splitContainer1.Panel2.Controls.Add(this.label1);
            this.splitContainer1.Panel2.Controls.Add(this.buttonCenterView);
            this.splitContainer1.Panel2.Controls.Add(this.checkBoxEnabled);
            this.splitContainer1.Panel2.Controls.Add(this.checkBoxCulling);
            this.splitContainer1.Size = new System.Drawing.Size(271, 265);
            this.splitContainer1.SplitterDistance = 192;
            this.splitContainer1.TabIndex = 0;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer2.IsSplitterFixed = true;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer2.Panel2Collapsed = true;
            this.splitContainer2.Size = new System.Drawing.Size(271, 192);
            this.splitContainer2.SplitterDistance = 158;
            this.splitContainer2.TabIndex = 0;
            // 
            // checkBoxShowBoundingBox
            // 
            this.checkBoxShowBoundingBox.AutoSize = true;
            this.checkBoxShowBoundingBox.CheckState = global::SB3Utility.Properties.Settings.Default.Renderer_ShowBoundingBox;
            this.checkBoxShowBoundingBox.DataBindings.Add(new System.Windows.Forms.Binding("CheckState", global::SB3Utility.Properties.Settings.Default, "Renderer_ShowBoundingBox", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkBoxShowBoundingBox.Location = new System.Drawing.Point(91, 51);
            this.checkBoxShowBoundingBox.Name = "checkBoxShowBoundingBox";
            this.checkBoxShowBoundingBox.Size = new System.Drawing.Size(62, 17);
            this.checkBoxShowBoundingBox.TabIndex = 0;
            this.checkBoxShowBoundingBox.Text = "Bounds";
            this.checkBoxShowBoundingBox.UseVisualStyleBackColor = true;
            this.checkBoxShowBoundingBox.CheckedChanged += new System.EventHandler(this.checkBoxShowBoundingBox_CheckedChanged);
            // 
            // checkBoxBones
            // 
            this.checkBoxBones.AutoSize = true;
            this.checkBoxBones.CheckState = global::SB3Utility.Properties.Settings.Default.Renderer_ShowBones;
            this.checkBoxBones.DataBindings.Add(new System.Windows.Forms.Binding("CheckState", global::SB3Utility.Properties.Settings.Default, "Renderer_ShowBones", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkBoxBones.Location = new System.Drawing.Point(91, 35);
            this.checkBoxBones.Name = "checkBoxBones";
            this.checkBoxBones.Size = new System.Drawing.Size(56, 17);
            this.checkBoxBones.TabIndex = 8;
            this.checkBoxBones.Text = "Bones";
            this.checkBoxBones.UseVisualStyleBackColor = true;
            this.checkBoxBones.CheckedChanged += new System.EventHandler(this.checkBoxBones_CheckedChanged);
            // 
            // checkBoxNormals
            // 
            this.checkBoxNormals.AutoSize = true;
            this.checkBoxNormals.CheckState = global::SB3Utility.Properties.Settings.Default.Renderer_ShowNormals;
            this.checkBoxNormals.DataBindings.Add(new System.Windows.Forms.Binding("CheckState", global::SB3Utility.Properties.Settings.Default, "Renderer_ShowNormals", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkBoxNormals.Location = new System.Drawing.Point(91, 19);
            this.checkBoxNormals.Name = "checkBoxNormals";
            this.checkBoxNormals.Size = new System.Drawing.Size(64, 17);
            this.checkBoxNormals.TabIndex = 7;
            this.checkBoxNormals.Text = "Normals";
            this.checkBoxNormals.UseVisualStyleBackColor = true;
            this.checkBoxNormals.CheckedChanged += new System.EventHandler(this.checkBoxNormals_CheckedChanged);
            // 
            // checkBoxWireframe
            // 
            this.checkBoxWireframe.AutoSize = true;
            this.checkBoxWireframe.CheckState = global::SB3Utility.Properties.Settings.Default.Renderer_Wireframe;
            this.checkBoxWireframe.DataBindings.Add(new System.Windows.Forms.Binding("CheckState", global::SB3Utility.Properties.Settings.Default, "Renderer_Wireframe", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkBoxWireframe.Location = new System.Drawing.Point(91, 3);
            this.checkBoxWireframe.Name = "checkBoxWireframe";
            this.checkBoxWireframe.Size = new System.Drawing.Size(74, 17);
            this.checkBoxWireframe.TabIndex = 2;
            this.checkBoxWireframe.Text = "Wireframe";
            this.checkBoxWireframe.UseVisualStyleBackColor = true;
            this.checkBoxWireframe.CheckedChanged += new System.EventHandler(this.checkBoxWireframe_CheckedChanged);
            // 
            // numericSpecularLight
            // 
            this.numericSpecularLight.DataBindings.Add(new System.Windows.Forms.Binding("Value", global::SB3Utility.Properties.Settings.Default, "Renderer_SpecularLight", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.numericSpecularLight.DecimalPlaces = 2;
            this.numericSpecularLight.Increment = new decimal(new int[] {
            5,
            0,
            0,
            131072});
            this.numericSpecularLight.Location = new System.Drawing.Point(170, 29);
            this.numericSpecularLight.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericSpecularLight.Name = "numericSpecularLight";
            this.numericSpecularLight.Size = new System.Drawing.Size(50, 20);
            this.numericSpecularLight.TabIndex = 5;
            this.numericSpecularLight.Value = global::SB3Utility.Properties.Settings.Default.Renderer_SpecularLight;
            this.numericSpecularLight.ValueChanged += new System.EventHandler(this.numericSpecularLight_ValueChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(220, 33);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(49, 13);
            this.label2.TabIndex = 6;
            this.label2.Text = "Specular";
            // 
            // numericDiffuseLight
            // 
            this.numericDiffuseLight.DataBindings.Add(new System.Windows.Forms.Binding("Value", global::SB3Utility.Properties.Settings.Default, "Renderer_DiffuseLight", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.numericDiffuseLight.DecimalPlaces = 2;
            this.numericDiffuseLight.Increment = new decimal(new int[] {
            5,
            0,
            0,
            131072});
            this.numericDiffuseLight.Location = new System.Drawing.Point(170, 4);
            this.numericDiffuseLight.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericDiffuseLight.Name = "numericDiffuseLight";
            this.numericDiffuseLight.Size = new System.Drawing.Size(50, 20);
            this.numericDiffuseLight.TabIndex = 3;
            this.numericDiffuseLight.Value = global::SB3Utility.Properties.Settings.Default.Renderer_DiffuseLight;
            this.numericDiffuseLight.ValueChanged += new System.EventHandler(this.numericDiffuseLight_ValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(220, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(40, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Diffuse";
            // 
            // buttonCenterView
            // 
            this.buttonCenterView.Location = new System.Drawing.Point(4, 3);
            this.buttonCenterView.Name = "buttonCenterView";
            this.buttonCenterView.Size = new System.Drawing.Size(75, 23);
            this.buttonCenterView.TabIndex = 1;
            this.buttonCenterView.Text = "Center View";
            this.buttonCenterView.UseVisualStyleBackColor = true;
            this.buttonCenterView.Click += new System.EventHandler(this.buttonCenterView_Click);
            // 
            // checkBoxEnabled
            // 
            this.checkBoxEnabled.AutoSize = true;
            this.checkBoxEnabled.Checked = true;
            this.checkBoxEnabled.CheckState = global::SB3Utility.Properties.Settings.Default.Renderer_Enabled;
            this.checkBoxEnabled.DataBindings.Add(new System.Windows.Forms.Binding("CheckState", global::SB3Utility.Properties.Settings.Default, "Renderer_Enabled", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkBoxEnabled.Location = new System.Drawing.Point(4, 51);
            this.checkBoxEnabled.Name = "checkBoxEnabled";
            this.checkBoxEnabled.Size = new System.Drawing.Size(65, 17);
            this.checkBoxEnabled.TabIndex = 0;
            this.checkBoxEnabled.Text = "Enabled";
            this.checkBoxEnabled.UseVisualStyleBackColor = true;
            this.checkBoxEnabled.CheckedChanged += new System.EventHandler(this.checkBoxEnabled_CheckedChanged);
            // 
            // checkBoxCulling
            // 
            this.checkBoxCulling.AutoSize = true;
            this.checkBoxCulling.Checked = true;
            this.checkBoxCulling.CheckState = global::SB3Utility.Properties.Settings.Default.Renderer_Culling;
            this.checkBoxCulling.DataBindings.Add(new System.Windows.Forms.Binding("CheckState", global::SB3Utility.Properties.Settings.Default, "Renderer_Culling", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkBoxCulling.Location = new System.Drawing.Point(170, 51);
            this.checkBoxCulling.Name = "checkBoxCulling";
            this.checkBoxCulling.Size = new System.Drawing.Size(57, 17);
            this.checkBoxCulling.TabIndex = 9;
            this.checkBoxCulling.Text = "Culling";
            this.checkBoxCulling.UseVisualStyleBackColor = true;
            this.checkBoxCulling.CheckedChanged += new System.EventHandler(this.checkBoxCulling_CheckedChanged);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.White;
            this.imageList1.Images.SetKeyName(0, "play.bmp");
            this.imageList1.Images.SetKeyName(1, "pause.bmp");
            // 
            // RendererView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.DoubleBuffered = true;
            this.Name = "RendererView";
            this.Size = new System.Drawing.Size(271, 265);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericSpecularLight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericDiffuseLight)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Builds the renderer, hooks resize and paint, replays the saved option values and starts
        /// the playback timer.
        /// </summary>
        void RendererView_Load(object sender, EventArgs e)
        {
            // Relative paths used while the OgreRenderer is constructed resolve from the
            // executable's folder, not the folder the program was started from.
            Environment.CurrentDirectory = Path.GetDirectoryName(Application.ExecutablePath);
            // On failure the Enabled box is greyed out so the user cannot try to load into a
            // missing renderer. If the constructor itself threw, renderer remains null and all
            // later calls skip their work.
            try
            {
                renderer = new OgreRenderer();
                this.splitContainer2.Panel1.Controls.Add(renderer);
                setLocation();
                this.Resize += new EventHandler(RendererView_Resize);
                this.Paint += new PaintEventHandler(RendererView_Paint);
                this.Load += new EventHandler(RendererView_Paint);
                // The designer already put the saved values into these controls, but their
                // handlers ran while renderer was null. They are applied again here now that the
                // scene exists.
                setWireframe(checkBoxWireframe.Checked);
                setShowBoundingBox(checkBoxShowBoundingBox.Checked);
                setCulling(checkBoxCulling.Checked);
                setDiffuseLight(decimal.ToSingle(numericDiffuseLight.Value));
                setSpecularLight(decimal.ToSingle(numericSpecularLight.Value));
                // The timer is not started if any earlier step threw, so no tick ever runs without
                // a renderer.
                timer = new System.Windows.Forms.Timer();
                timer.Interval = 10;
                timer.Start();
                timer.Tick += timer_Tick;
            }
            catch (SEHException exc)
            {
                checkBoxEnabled.Enabled = false;
                if (OgreException.IsThrown)
                    Safety.ReportError(OgreException.LastException.FullDescription);
                else
                    Safety.ReportError(exc);
            }
            catch (Exception exc)
            {
                checkBoxEnabled.Enabled = false;
                Safety.ReportError(exc);
            }
        }

        /// <summary>
        /// The timer and the Ogre objects are released only on an explicit Dispose, not from a
        /// finaliser.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                customDispose();
            }
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// The timer is stopped before the renderer goes, so no tick renders into a disposed
        /// object. Setting the field to null turns every later call into a no-op.
        /// </summary>
        void customDispose()
        {
            this.timer?.Stop();
            renderer?.Dispose();
            renderer = null;
        }

        /// <summary>
        /// Each tick counts as exactly Interval milliseconds of clip time, 10 here, however long
        /// the tick really took. The scene is then redrawn.
        /// </summary>
        void timer_Tick(object sender, EventArgs e)
        {
            addAnimationClipTime(timer.Interval);
            RendererView_Paint(sender, e);
        }

        /// <summary>
        /// Re-centres the renderer whenever the control's size changes.
        /// </summary>
        void RendererView_Resize(object sender, EventArgs e)
        {
            setLocation();
        }

        /// <summary>
        /// Also called from the timer tick with the timer as sender. The arguments are ignored.
        /// </summary>
        void RendererView_Paint(object sender, EventArgs e)
        {
            if (renderer != null)
                renderer.Render();
        }

        /// <summary>
        /// The render control keeps its start size and is offset so its centre sits at the panel's
        /// centre.
        /// </summary>
        void setLocation()
        {
            if (renderer != null)
            {
                // Example: start width 800 and panel width 271 give X = -(529) / 2 = -264 with
                // integer division. Half of the surplus hangs off each side, and a negative offset
                // means the renderer is larger than the panel.
                renderer.Location = new System.Drawing.Point(-(renderer.startSize.Width - this.splitContainer2.Panel1.Width) / 2, -(renderer.startSize.Height - this.splitContainer2.Panel1.Height) / 2);
                renderer.Render();
            }
        }

        /// <summary>
        /// Returns a prefix of the form "." + number + "." that no live converter is using, so
        /// names from different files cannot collide inside the shared scene manager.
        /// </summary>
        string getNamespace()
        {
            string ogreNamespace;
            do
            {
                // New random numbers are drawn until one is found that is not already in the list.
                ogreNamespace = string.Concat(".", random.Next(), ".");
            } while (namespaces.Contains(ogreNamespace));
            // Reserved here. The unload methods remove it again when its converter is disposed.
            namespaces.Add(ogreNamespace);
            return ogreNamespace;
        }

        /// <summary>
        /// Does nothing unless the renderer exists and rendering is enabled. The subfile's Tag must
        /// already hold a parsed xxParser, or the cast throws and is reported.
        /// </summary>
        public void loadXX(ppSubfile subfile)
        {
            try
            {
                if (renderer != null && checkBoxEnabled.Checked)
                {
                    Report.ReportLog("Started loading renderer meshes...");
                    // Pumps the message loop so the log line appears before the possibly long
                    // conversion starts.
                    Application.DoEvents();
                    xxParser xxFile = (xxParser)subfile.Tag;

                    // The converter builds its node tree under a fresh namespace. Meshes are only
                    // shown later, through AddMesh.
                    Ogre.MeshConverter meshConverter = new Ogre.MeshConverter(xxFile, renderer.sceneManager, this.getNamespace());
                    renderer.sceneManager.RootSceneNode.AddChild(meshConverter.rootNode);
                    // Refreshes the derived transforms of the new tree at once, so bounds read by
                    // a later CenterView are current.
                    meshConverter.rootNode._update(true, true);
                    // Registration is what lets AddMesh, unloadXX and every xa operation find this
                    // converter.
                    converterXXDic.Add(subfile, meshConverter);

                    Report.ReportLog("Finished loading renderer meshes");
                }
            }
            catch (SEHException exc)
            {
                if (OgreException.IsThrown)
                    Safety.ReportError(OgreException.LastException.FullDescription);
                else
                    Safety.ReportError(exc);
            }
            catch (Exception exc)
            {
                Safety.ReportError(exc);
            }
        }
        /// <summary>
        /// Disposes the converter for the subfile and redraws. It does not check the Enabled box,
        /// so it still works while rendering is being switched off, and a subfile that was never
        /// loaded is ignored.
        /// </summary>
        public void unloadXX(ppSubfile subfile)
        {
            try
            {
                if (renderer != null)
                {
                    Ogre.MeshConverter meshConverter;
                    if (converterXXDic.TryGetValue(subfile, out meshConverter))
                    {
                        // Frees the prefix before disposing so getNamespace may hand the number
                        // out again.
                        namespaces.Remove(meshConverter.ogreNamespace);
                        meshConverter.Dispose();
                        converterXXDic.Remove(subfile);
                        renderer.Render();
                    }
                }
            }
            catch (SEHException exc)
            {
                if (OgreException.IsThrown)
                    Safety.ReportError(OgreException.LastException.FullDescription);
                else
                    Safety.ReportError(exc);
            }
            catch (Exception exc)
            {
                Safety.ReportError(exc);
            }
        }

        /// <summary>
        /// Loads the animation section and the morph section of an xa file separately, and each one
        /// present gets its own converter and namespace. Each is applied at once to every mesh of
        /// every loaded xx file. A file with neither section adds nothing.
        /// </summary>
        public void loadXA(ppSubfile subfile)
        {
            try
            {
                if (renderer != null && checkBoxEnabled.Checked)
                {
                    xaParser xaFile = (xaParser)subfile.Tag;
                    Report.ReportLog("Started loading " + subfile.name + " for renderer...");
                    Application.DoEvents();

                    xaSection sectionAnimation = xaFile.header.SectionAnimation;
                    if (sectionAnimation.exists)
                    {
                        // The second child of the animation section must be the node list, or the
                        // cast throws and is reported.
                        AnimationNodeList nodeList = (AnimationNodeList)sectionAnimation.children[1];

                        Ogre.AnimationConverter animationConverter = new Ogre.AnimationConverter(nodeList, this.getNamespace());
                        AnimationRef animationRef = new AnimationRef(animationConverter);
                        // Added before the mesh loop, so the new animation is already registered
                        // when meshes are processed. Loading the same subfile twice throws here.
                        animationRefDic.Add(subfile, animationRef);

                        foreach (Ogre.MeshConverter meshConverter in converterXXDic.Values)
                        {
                            foreach (Ogre.MeshRef meshRef in meshConverter.meshes.Values)
                            {
                                loadAnimation(meshRef, meshConverter, animationRef);
                            }
                        }
                    }

                    MorphSection morphSection = xaFile.header.SectionMorph;
                    if (morphSection.exists)
                    {
                        Ogre.MorphConverter morphConverter = new Ogre.MorphConverter(morphSection, this.getNamespace());
                        MorphRef morphRef = new MorphRef(morphConverter);
                        // Each clip name starts mapped to null, meaning no keyframe is chosen.
                        // loadMorph skips null entries, and setMorphClip replaces them. Two clips
                        // with the same name would make Add throw.
                        morphRefDic.Add(subfile, morphRef);
                        for (int i = 0; i < morphSection.ClipList.Count; i++)
                        {
                            MorphClip morphClip = morphSection.ClipList[i];
                            morphRef.loadedKeyframeRefDic.Add(morphClip.Name, null);
                        }

                        foreach (Ogre.MeshConverter meshConverter in converterXXDic.Values)
                        {
                            foreach (Ogre.MeshRef meshRef in meshConverter.meshes.Values)
                            {
                                loadMorph(meshRef, meshConverter, morphRef);
                            }
                        }
                    }

                    Report.ReportLog("Finished loading " + subfile.name + " for renderer");
                }
            }
            catch (SEHException exc)
            {
                if (OgreException.IsThrown)
                    Safety.ReportError(OgreException.LastException.FullDescription);
                else
                    Safety.ReportError(exc);
            }
            catch (Exception exc)
            {
                Safety.ReportError(exc);
            }
        }
        /// <summary>
        /// Tears down the file's animation and morph converters after first clearing the clip
        /// selection in its xa view. The view is looked up even when renderer is null, so a subfile
        /// without a view raises KeyNotFoundException, which is reported.
        /// </summary>
        public void unloadXA(ppSubfile subfile)
        {
            try
            {
                ListView listView = mainForm.xaViewDic[subfile].listViewAnimationClip;
                // Deselecting an item removes it from SelectedItems, so item 0 is deselected until
                // none remain.
                while (listView.SelectedItems.Count > 0)
                    listView.SelectedItems[0].Selected = false;

                if (renderer != null)
                {
                    AnimationRef animationRef;
                    if (animationRefDic.TryGetValue(subfile, out animationRef))
                    {
                        foreach (Ogre.MeshConverter meshConverter in converterXXDic.Values)
                        {
                            foreach (KeyValuePair<string,Ogre.MeshRef> pair in meshConverter.meshes)
                            {
                                // Animation states are stripped from every mesh before the
                                // converter is disposed, so no entity keeps a state for an
                                // animation that no longer exists.
                                removeAnimationFromMesh(meshConverter, pair.Value, animationRef);
                            }
                        }
                        // The prefix is released, then the converter is disposed, then the entry
                        // is removed, so later lookups cannot find a disposed converter.
                        namespaces.Remove(animationRef.converter.ogreNamespace);
                        animationRef.converter.Dispose();
                        animationRefDic.Remove(subfile);
                    }

                    MorphRef morphRef;
                    if (morphRefDic.TryGetValue(subfile, out morphRef))
                    {
                        foreach (Ogre.MeshConverter meshConverter in converterXXDic.Values)
                        {
                            foreach (KeyValuePair<string, Ogre.MeshRef> pair in meshConverter.meshes)
                            {
                                // Morph cleanup follows the same order as animation cleanup: strip
                                // from each mesh, release the prefix, dispose, unregister.
                                removeMorphFromMesh(meshConverter, pair.Value, morphRef);
                            }
                        }
                        namespaces.Remove(morphRef.converter.ogreNamespace);
                        morphRef.converter.Dispose();
                        morphRefDic.Remove(subfile);
                    }
                }
            }
            catch (SEHException exc)
            {
                if (OgreException.IsThrown)
                    Safety.ReportError(OgreException.LastException.FullDescription);
                else
                    Safety.ReportError(exc);
            }
            catch (Exception exc)
            {
                Safety.ReportError(exc);
            }
        }


        /// <summary>
        /// Adds one xa animation to one mesh under the mesh converter's namespace. Meshes that are
        /// not attached or have no skeleton are skipped.
        /// </summary>
        void loadAnimation(Ogre.MeshRef meshRef, Ogre.MeshConverter converterXX, AnimationRef animRef)
        {
            try
            {
                if (meshRef.entity != null && meshRef.entity.IsAttached && meshRef.entity.HasSkeleton)
                {
                    animRef.converter.AddAnimationsTo(converterXX, meshRef, converterXX.ogreNamespace);
                    // If a clip is playing, the new state is enabled at the current playhead, so a
                    // mesh added during playback moves in step with the others.
                    if (animRef.loadedClip != null)
                    {
                        AnimationState state = meshRef.entity.AllAnimationStates.GetAnimationState(animRef.converter.GetAnimationName(converterXX.ogreNamespace));
                        state.TimePosition = animRef.loadedClipTime;
                        state.Enabled = true;
                    }
                }
            }
            catch (SEHException exc)
            {
                if (OgreException.IsThrown)
                    Safety.ReportError(OgreException.LastException.FullDescription);
                else
                    Safety.ReportError(exc);
            }
            catch (Exception exc)
            {
                Safety.ReportError(exc);
            }
        }

        /// <summary>
        /// Used when a mesh is attached or rebuilt, so it picks up every xa animation already
        /// loaded.
        /// </summary>
        void loadAnimations(Ogre.MeshRef meshRef, Ogre.MeshConverter converterXX)
        {
            foreach (AnimationRef animRef in animationRefDic.Values)
                loadAnimation(meshRef, converterXX, animRef);
        }

        /// <summary>
        /// Advances every playing clip by time milliseconds, wraps or chains clips at their end,
        /// pushes the new position to every skinned attached entity and tells the xa view the
        /// current frame. Only managed exceptions are caught here.
        /// </summary>
        void addAnimationClipTime(float time)
        {
            try
            {
                foreach (KeyValuePair<ppSubfile, AnimationRef> pair in animationRefDic)
                {
                    if (pair.Value.loadedClip != null)
                    {
                        xaView xaView = mainForm.xaViewDic[pair.Key];
                        if (xaView.animationPlaying)
                        {
                            float startTime = pair.Value.loadedClip.startTime;
                            float endTime = pair.Value.loadedClip.endTime;
                            // The step is time × speed setting × (end − start) × 1.55 / 1000 /
                            // clip speed. With 10 ms, speed 1, a 0–100 clip and clip speed 1, that
                            // is 10 × 1 × 100 × 1.55 / 1000 / 1 = 1.55 per tick, so the clip plays
                            // through in about 65 ticks.
                            float diffTime = endTime - startTime;
                            // A clip speed of zero pins the playhead at the start and also avoids
                            // dividing by zero.
                            if (pair.Value.loadedClip.speed == 0f)
                                pair.Value.loadedClipTime = startTime;
                            else
                                pair.Value.loadedClipTime += time * (float)xaView.numericAnimationClipSpeed.Value * diffTime * 1.55f / 1000f / pair.Value.loadedClip.speed;
                            // Reaching or passing the end jumps straight back to the start. Any
                            // overshoot is dropped.
                            if (pair.Value.loadedClipTime >= endTime)
                            {
                                pair.Value.loadedClipTime = startTime;
                                if (xaView.checkBoxAnimationClipLoadNextClip.Checked)
                                {
                                    AnimationClipList clipList = (AnimationClipList)pair.Value.loadedClip.parent;
                                    int nextClipIdx = pair.Value.loadedClip.nextIdx;
                                    // The next index must lie between 1 and the list's count − 1.
                                    // Index 0 and anything out of range do not chain, and the
                                    // wrapped clip keeps looping.
                                    if (nextClipIdx > 0 && nextClipIdx < clipList.children.Count)
                                    {
                                        AnimationClip nextClip = (AnimationClip)clipList.children[nextClipIdx];
                                        // An entry whose name, start, end and next index are all
                                        // empty or zero counts as an empty slot and is not
                                        // switched to.
                                        if (nextClip.name != string.Empty || nextClip.startTime != 0f || nextClip.endTime != 0f || nextClip.nextIdx != 0)
                                        {
                                            // setAnimationClip resets the playhead to the new
                                            // clip's start. The assignment just above was to the
                                            // old clip's start.
                                            setAnimationClip(pair.Key, nextClip);
                                            xaView.animationSetNextClip(nextClipIdx);
                                        }
                                    }
                                }
                            }
                            foreach (Ogre.MeshConverter meshConverter in converterXXDic.Values)
                            {
                                foreach (KeyValuePair<string, Ogre.MeshRef> pair2 in meshConverter.meshes)
                                {
                                    Entity entity = pair2.Value.entity;
                                    if (entity != null && entity.IsAttached && entity.HasSkeleton)
                                    {
                                        // The state name combines this animation converter with
                                        // the mesh converter's namespace, so each xx file has its
                                        // own state for the same xa animation.
                                        string name = pair.Value.converter.GetAnimationName(meshConverter.ogreNamespace);
                                        AnimationState state = entity.GetAnimationState(name);
                                        state.TimePosition = pair.Value.loadedClipTime;
                                    }
                                }
                            }
                            // The keyframe number shown is the playhead truncated toward zero. For
                            // example, 12.9 shows as frame 12.
                            int frame = (int)pair.Value.loadedClipTime;
                            xaView.animationClipSetKeyframeNum(frame);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Safety.ReportError(exc);
            }
        }

        /// <summary>
        /// Selects the clip an xa file plays, or stops it when clip is null. Only subfiles with a
        /// loaded animation section are affected.
        /// </summary>
        public void setAnimationClip(ppSubfile subfile, AnimationClip clip)
        {
            try
            {
                AnimationRef animRef;
                if (renderer != null && animationRefDic.TryGetValue(subfile, out animRef))
                {
                    animRef.loadedClip = clip;
                    // With null, the animation state is disabled on every skinned attached entity
                    // and loadedClip stays null, so addAnimationClipTime skips this file.
                    if (animRef.loadedClip == null)
                    {
                        foreach (Ogre.MeshConverter meshConverter in converterXXDic.Values)
                        {
                            foreach (KeyValuePair<string, Ogre.MeshRef> pair in meshConverter.meshes)
                            {
                                Entity entity = pair.Value.entity;
                                if (entity != null && entity.IsAttached && entity.HasSkeleton)
                                {
                                    string name = animRef.converter.GetAnimationName(meshConverter.ogreNamespace);
                                    AnimationState state = entity.GetAnimationState(name);
                                    state.Enabled = false;
                                }
                            }
                        }
                    }
                    else
                    {
                        // The playhead resets to the clip start and the xa view's keyframe number
                        // is updated before the entities are moved.
                        animRef.loadedClipTime = animRef.loadedClip.startTime;
                        xaView xaView = mainForm.xaViewDic[subfile];
                        int frame = (int)animRef.loadedClipTime;
                        xaView.animationClipSetKeyframeNum(frame);
                        foreach (Ogre.MeshConverter meshConverter in converterXXDic.Values)
                        {
                            foreach (KeyValuePair<string, Ogre.MeshRef> pair in meshConverter.meshes)
                            {
                                Entity entity = pair.Value.entity;
                                if (entity != null && entity.IsAttached && entity.HasSkeleton)
                                {
                                    string name = animRef.converter.GetAnimationName(meshConverter.ogreNamespace);
                                    AnimationState state = entity.GetAnimationState(name);
                                    state.TimePosition = animRef.loadedClipTime;
                                    state.Enabled = true;
                                }
                            }
                        }
                    }
                }
            }
            catch (SEHException exc)
            {
                if (OgreException.IsThrown)
                    Safety.ReportError(OgreException.LastException.FullDescription);
                else
                    Safety.ReportError(exc);
            }
            catch (Exception exc)
            {
                Safety.ReportError(exc);
            }
        }

        /// <summary>
        /// Adds a morph converter's animations and poses to an attached mesh, then applies each
        /// keyframe already chosen at full influence. Unlike animations, no skeleton is needed.
        /// </summary>
        void loadMorph(Ogre.MeshRef meshRef, Ogre.MeshConverter converterXX, MorphRef morphRef)
        {
            try
            {
                if (meshRef.entity != null && meshRef.entity.IsAttached)
                {
                    morphRef.converter.AddMorphsTo(meshRef, converterXX.ogreNamespace);
                    foreach (MorphKeyframeRef keyframeRef in morphRef.loadedKeyframeRefDic.Values)
                    {
                        if (keyframeRef != null)
                            setMorphClip(converterXX, meshRef, morphRef, keyframeRef, 1f);
                    }
                }
            }
            catch (SEHException exc)
            {
                if (OgreException.IsThrown)
                    Safety.ReportError(OgreException.LastException.FullDescription);
                else
                    Safety.ReportError(exc);
            }
            catch (Exception exc)
            {
                Safety.ReportError(exc);
            }
        }

        /// <summary>
        /// Used when a mesh is attached or rebuilt, so it picks up every morph already loaded.
        /// </summary>
        void loadMorphs(Ogre.MeshRef meshRef, Ogre.MeshConverter converterXX)
        {
            foreach (MorphRef morphRef in morphRefDic.Values)
                loadMorph(meshRef, converterXX, morphRef);
        }

        /// <summary>
        /// Records keyframeRef as the chosen keyframe of its clip and applies it to every loaded
        /// mesh. The keyframe's grandparent must be a MorphClip. A later call for the same clip
        /// replaces the earlier choice.
        /// </summary>
        public void setMorphClip(ppSubfile subfile, MorphKeyframeRef keyframeRef, float influence)
        {
            try
            {
                MorphRef morphRef;
                if (renderer != null && morphRefDic.TryGetValue(subfile, out morphRef))
                {
                    MorphClip clip = (MorphClip)keyframeRef.parent.parent;
                    morphRef.loadedKeyframeRefDic[clip.Name] = keyframeRef;
                    foreach (Ogre.MeshConverter meshConverter in converterXXDic.Values)
                    {
                        foreach (KeyValuePair<string, Ogre.MeshRef> pair in meshConverter.meshes)
                        {
                            setMorphClip(meshConverter, pair.Value, morphRef, keyframeRef, influence);
                        }
                    }
                }
            }
            catch (SEHException exc)
            {
                if (OgreException.IsThrown)
                    Safety.ReportError(OgreException.LastException.FullDescription);
                else
                    Safety.ReportError(exc);
            }
            catch (Exception exc)
            {
                Safety.ReportError(exc);
            }
        }

        /// <summary>
        /// Sets the influence of the poses that belong to one keyframe on one mesh. A mesh with no
        /// state for the clip gets a null state and is left alone.
        /// </summary>
        void setMorphClip(Ogre.MeshConverter converterXX, Ogre.MeshRef meshRef, MorphRef morphRef, MorphKeyframeRef keyframeRef, float influence)
        {
            try
            {
                Entity entity = meshRef.entity;
                if (entity != null && entity.IsAttached)
                {
                    MorphClip clip = (MorphClip)keyframeRef.parent.parent;
                    AnimationState state = morphRef.converter.GetMorphState(meshRef, converterXX.ogreNamespace, clip);
                    if (state != null)
                    {
                        // The pose animation is looked up by the state's name on the shared mesh,
                        // so the change applies to the mesh data, not only to this entity.
                        Mogre.Animation anim = meshRef.meshPtr.GetAnimation(state.AnimationName);
                        MeshListSome meshList = meshRef.frame.MeshList;
                        for (int i = 0; i < meshList.Count; i++)
                        {
                            // Submesh i is taken as vertex track handle i + 1, following Ogre's
                            // convention that handle 0 is shared geometry. Only keyframe 0 of each
                            // track is edited.
                            Mogre.VertexPoseKeyFrame vertKF = anim.GetVertexTrack((ushort)(i + 1)).GetVertexPoseKeyFrame(0);
                            string name = morphRef.converter.GetPoseName(clip, keyframeRef.Name, i);
                            ushort j = 0;
                            // j counts poses in iterator order and so gives each pose's index.
                            // Poses whose name does not match keep the influence they already had.
                            foreach (Pose mPose in meshRef.meshPtr.GetPoseIterator())
                            {
                                if (mPose.Name == name)
                                    vertKF.UpdatePoseReference(j, influence);
                                j++;
                            }
                        }
                        // Marks the state set dirty so the new influences are applied on the next
                        // frame.
                        state.Parent._notifyDirty();
                    }
                }
            }
            catch (SEHException exc)
            {
                if (OgreException.IsThrown)
                    Safety.ReportError(OgreException.LastException.FullDescription);
                else
                    Safety.ReportError(exc);
            }
            catch (Exception exc)
            {
                Safety.ReportError(exc);
            }
        }

        /// <summary>
        /// Checking reloads everything the views have open, xx meshes first and then each xa file.
        /// Unchecking unloads both. This handler can also run during InitializeComponent, when
        /// mainForm is already set but renderer is still null.
        /// </summary>
        void checkBoxEnabled_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxEnabled.Checked)
            {
                foreach (xxView xxView in mainForm.xxViewDic.Values)
                {
                    xxView.loadRendererMeshes();
                }

                foreach (xaView xaView in mainForm.xaViewDic.Values)
                {
                    loadXA(xaView.loadedSubfileXA);
                }
            }
            else
            {
                foreach (xxView xxView in mainForm.xxViewDic.Values)
                {
                    unloadXX(xxView.loadedSubfileXX);
                }
                foreach (xaView xaView in mainForm.xaViewDic.Values)
                {
                    unloadXA(xaView.loadedSubfileXA);
                }
            }
        }

        private void buttonCenterView_Click(object sender, EventArgs e)
        {
            CenterView();
        }
        /// <summary>
        /// Adds or removes normal-line overlays on every attached entity. attachNormals builds an
        /// overlay once and caches it on the mesh reference, and unchecking detaches that cached
        /// object.
        /// </summary>
        private void checkBoxNormals_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                foreach (Ogre.MeshConverter converterXX in converterXXDic.Values)
                {
                    if (checkBoxNormals.Checked)
                    {
                        foreach (Ogre.MeshRef meshRef in converterXX.meshes.Values)
                        {
                            if (meshRef.entity != null && meshRef.entity.IsAttached)
                            {
                                attachNormals(meshRef, converterXX);
                            }
                        }
                    }
                    else
                    {
                        foreach (Ogre.MeshRef meshRef in converterXX.meshes.Values)
                        {
                            if (meshRef.entity != null && meshRef.entity.IsAttached)
                            {
                                converterXX.rootNode.DetachObject(meshRef.meshNormals);
                            }
                        }
                    }
                }
            }
            catch (SEHException exc)
            {
                if (OgreException.IsThrown)
                    Safety.ReportError(OgreException.LastException.FullDescription);
                else
                    Safety.ReportError(exc);
            }
            catch (Exception exc)
            {
                Safety.ReportError(exc);
            }
        }
        /// <summary>
        /// Bone overlays exist only for skinned meshes, so detaching is limited to those and
        /// matches the check in attachBones.
        /// </summary>
        private void checkBoxBones_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                foreach (Ogre.MeshConverter converterXX in converterXXDic.Values)
                {
                    if (checkBoxBones.Checked)
                    {
                        foreach (Ogre.MeshRef meshRef in converterXX.meshes.Values)
                        {
                            if (meshRef.entity != null && meshRef.entity.IsAttached)
                            {
                                attachBones(meshRef, converterXX);
                            }
                        }
                    }
                    else
                    {
                        foreach (Ogre.MeshRef meshRef in converterXX.meshes.Values)
                        {
                            if (meshRef.entity != null && meshRef.entity.IsAttached && meshRef.skinned)
                            {
                                converterXX.rootNode.DetachObject(meshRef.meshBones);
                            }
                        }
                    }
                }
            }
            catch (SEHException exc)
            {
                if (OgreException.IsThrown)
                    Safety.ReportError(OgreException.LastException.FullDescription);
                else
                    Safety.ReportError(exc);
            }
            catch (Exception exc)
            {
                Safety.ReportError(exc);
            }
        }
        private void checkBoxWireframe_CheckedChanged(object sender, EventArgs e)
        {
            setWireframe(checkBoxWireframe.Checked);
        }
        private void checkBoxShowBoundingBox_CheckedChanged(object sender, EventArgs e)
        {
            setShowBoundingBox(checkBoxShowBoundingBox.Checked);
        }
        private void checkBoxCulling_CheckedChanged(object sender, EventArgs e)
        {
            setCulling(checkBoxCulling.Checked);
        }
        /// <summary>
        /// The decimal control value is converted to a float, which is what the light colour
        /// setters take.
        /// </summary>
        private void numericDiffuseLight_ValueChanged(object sender, EventArgs e)
        {
            setDiffuseLight(decimal.ToSingle(numericDiffuseLight.Value));
        }
        private void numericSpecularLight_ValueChanged(object sender, EventArgs e)
        {
            setSpecularLight(decimal.ToSingle(numericSpecularLight.Value));
        }

        /// <summary>
        /// Points the camera at the combined world bounds of all attached entities.
        /// </summary>
        public void CenterView()
        {
            try
            {
                if (renderer != null)
                {
                    // Both corners start at the opposite extreme, so the first box fully replaces
                    // them and each later box can only widen them.
                    Vector3 minVect = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
                    Vector3 maxVect = new Vector3(float.MinValue, float.MinValue, float.MinValue);
                    AxisAlignedBox targetBox;
                    foreach (Ogre.MeshConverter converterXX in converterXXDic.Values)
                    {
                        foreach (KeyValuePair<string, Ogre.MeshRef> pair in converterXX.meshes)
                        {
                            if (pair.Value.entity != null && pair.Value.entity.IsAttached)
                            {
                                // Passing true asks Ogre to refresh the bounds before returning
                                // them, so recent node changes are included.
                                targetBox = pair.Value.entity.GetWorldBoundingBox(true);
                                minVect.MakeFloor(targetBox.Minimum);
                                maxVect.MakeCeil(targetBox.Maximum);
                            }
                        }
                    }
                    Vector3 targetCenter = (maxVect + minVect) * 0.5f;
                    // The distance is 8 times half the box diagonal. For min (−1,0,−1) and max
                    // (1,2,1), the centre is (0,1,0), the half diagonal is √3 ≈ 1.73, and the
                    // distance is about 13.9.
                    renderer.CenterView(targetCenter, (maxVect - targetCenter).Length * 8f);
                    setLocation();
                }
            }
            catch (SEHException exc)
            {
                if (OgreException.IsThrown)
                    Safety.ReportError(OgreException.LastException.FullDescription);
                else
                    Safety.ReportError(exc);
            }
            catch (Exception exc)
            {
                Safety.ReportError(exc);
            }
        }

        /// <summary>
        /// Shows one named mesh of an xx file. The Ogre mesh and entity are created on first use
        /// and reused later. Overlays, animations and morphs are then added, and the view is
        /// centred when this becomes the only visible entity. An unknown mesh name throws and is
        /// reported.
        /// </summary>
        public void AddMesh(ppSubfile subfile, string meshName)
        {
            try
            {
                Ogre.MeshConverter converterXX;
                if (renderer != null && converterXXDic.TryGetValue(subfile, out converterXX))
                {
                    Ogre.MeshRef meshRef = converterXX.meshes[meshName];
                    if (meshRef.meshPtr == null)
                        converterXX.CreateMesh(meshRef);
                    if (meshRef.entity == null)
                        converterXX.CreateEntity(meshRef);
                    // Attached before the overlay, animation and morph steps, because those
                    // helpers skip entities that are not attached.
                    converterXX.rootNode.AttachObject(meshRef.entity);
                    if (checkBoxNormals.Checked)
                        attachNormals(meshRef, converterXX);
                    if (checkBoxBones.Checked)
                        attachBones(meshRef, converterXX);
                    loadAnimations(meshRef, converterXX);
                    loadMorphs(meshRef, converterXX);
                    // Attached entities are counted across all xx files. A count of one means this
                    // mesh is the only thing showing, so the camera is framed on it.
                    int meshCount = 0;
                    foreach (Ogre.MeshConverter meshConverter in converterXXDic.Values)
                    {
                        foreach (var pair in meshConverter.meshes)
                        {
                            if (pair.Value.entity != null && pair.Value.entity.IsAttached)
                                meshCount++;
                        }
                    }
                    if (meshCount == 1)
                        CenterView();
                }
            }
            catch (SEHException exc)
            {
                if (OgreException.IsThrown)
                    Safety.ReportError(OgreException.LastException.FullDescription);
                else
                    Safety.ReportError(exc);
            }
            catch (Exception exc)
            {
                Safety.ReportError(exc);
            }
        }
        /// <summary>
        /// Hides one mesh. The entity and its overlays are detached but not destroyed, so AddMesh
        /// can reattach them later.
        /// </summary>
        public void RemoveMesh(ppSubfile subfile, string meshName)
        {
            try
            {
                Ogre.MeshConverter converterXX;
                if (renderer != null && converterXXDic.TryGetValue(subfile, out converterXX))
                {
                    Ogre.MeshRef meshRef = converterXX.meshes[meshName];
                    // Overlays are only attached while their check box is on, so they are only
                    // detached in that case. Bones also require a skinned mesh.
                    if (checkBoxNormals.Checked)
                        converterXX.rootNode.DetachObject(meshRef.meshNormals);
                    if (checkBoxBones.Checked && meshRef.skinned)
                        converterXX.rootNode.DetachObject(meshRef.meshBones);
                    // Animations and morphs are stripped while the entity is still attached,
                    // because the removal helpers skip detached entities.
                    foreach (AnimationRef animation in animationRefDic.Values)
                    {
                        removeAnimationFromMesh(converterXX, meshRef, animation);
                    }
                    foreach (MorphRef morph in morphRefDic.Values)
                    {
                        removeMorphFromMesh(converterXX, meshRef, morph);
                    }
                    converterXX.rootNode.DetachObject(meshRef.entity);
                    renderer.Render();
                }
            }
            catch (SEHException exc)
            {
                if (OgreException.IsThrown)
                    Safety.ReportError(OgreException.LastException.FullDescription);
                else
                    Safety.ReportError(exc);
            }
            catch (Exception exc)
            {
                Safety.ReportError(exc);
            }
        }

        /// <summary>
        /// Removes the animation state and the skeleton animation that loadAnimation added under
        /// this mesh converter's namespace. Detached or unskinned entities are skipped.
        /// </summary>
        void removeAnimationFromMesh(Ogre.MeshConverter converterXX, Ogre.MeshRef meshRef, AnimationRef animRef)
        {
            Entity entity = meshRef.entity;
            if (entity != null && entity.IsAttached && entity.HasSkeleton)
            {
                string animName = animRef.converter.GetAnimationName(converterXX.ogreNamespace);
                // The entity's state goes first, then the skeleton's animation of the same name.
                meshRef.entity.AllAnimationStates.RemoveAnimationState(animName);
                SkeletonInstance skelInst = meshRef.entity.Skeleton;
                skelInst.RemoveAnimation(animName);
            }
        }
        /// <summary>
        /// Undoes loadMorph for one mesh. For each clip the converter holds for this mesh's frame,
        /// it drops the state, the mesh animation and every pose, then re-initialises the entity so
        /// it rebuilds from the reduced mesh.
        /// </summary>
        void removeMorphFromMesh(Ogre.MeshConverter converterXX, Ogre.MeshRef meshRef, MorphRef morphRef)
        {
            Entity entity = meshRef.entity;
            if (entity != null && entity.IsAttached && morphRef.converter.meshClipDic.ContainsKey(meshRef.frame.name))
            {
                foreach (MorphClip clip in morphRef.converter.meshClipDic[meshRef.frame.name])
                {
                    // The state is looked up while it still exists, and its name is then used for
                    // both removals.
                    string clipName = morphRef.converter.GetMorphState(meshRef, converterXX.ogreNamespace, clip).AnimationName;
                    meshRef.entity.AllAnimationStates.RemoveAnimationState(clipName);
                    meshRef.meshPtr.RemoveAnimation(clipName);
                    MorphKeyframeRefList keyframeRefList = clip.MorphKeyframeRefList;
                    // Several keyframe references can share a name. Their poses are removed once
                    // per name. For example, with keyframes A, B, A and two submeshes, the poses
                    // removed are A0, A1, B0 and B1.
                    List<string> uniqueNames = new List<string>(keyframeRefList.Count);
                    for (int j = 0; j < keyframeRefList.Count; j++)
                    {
                        // uniqueNames is kept sorted by BinaryInsert, which is what lets
                        // BinaryContains search it.
                        if (!uniqueNames.BinaryContains(keyframeRefList[j].Name))
                        {
                            MeshListSome meshList = meshRef.frame.MeshList;
                            for (int k = 0; k < meshList.Count; k++)
                            {
                                meshRef.meshPtr.RemovePose(morphRef.converter.GetPoseName(clip, keyframeRefList[j].Name, k));
                            }
                            uniqueNames.BinaryInsert(keyframeRefList[j].Name, false);
                        }
                    }
                }
                // Re-initialising makes the entity drop any per-entity data built from the removed
                // poses and animations.
                meshRef.entity._deinitialise();
                meshRef.entity._initialise(true);
            }

        }

        /// <summary>
        /// Switches the whole renderer between wireframe and filled polygons.
        /// </summary>
        void setWireframe(bool wireframe)
        {
            try
            {
                if (renderer != null)
                {
                    if (wireframe)
                        renderer.SetPolygonMode(PolygonMode.PM_WIREFRAME);
                    else
                        renderer.SetPolygonMode(PolygonMode.PM_SOLID);
                }
            }
            catch (SEHException exc)
            {
                if (OgreException.IsThrown)
                    Safety.ReportError(OgreException.LastException.FullDescription);
                else
                    Safety.ReportError(exc);
            }
            catch (Exception exc)
            {
                Safety.ReportError(exc);
            }
        }

        /// <summary>
        /// Toggles Ogre's bounding box display for the whole scene and redraws.
        /// </summary>
        void setShowBoundingBox(bool show)
        {
            try
            {
                if (renderer != null)
                {
                    renderer.sceneManager.ShowBoundingBoxes = show;
                    renderer.Render();
                }
            }
            catch (SEHException exc)
            {
                if (OgreException.IsThrown)
                    Safety.ReportError(OgreException.LastException.FullDescription);
                else
                    Safety.ReportError(exc);
            }
            catch (Exception exc)
            {
                Safety.ReportError(exc);
            }

        }
        /// <summary>
        /// Both lights get the same grey level f, taken from the control.
        /// </summary>
        void setDiffuseLight(float f)
        {
            try
            {
                if (renderer != null)
                {
                    renderer.lightFront.SetDiffuseColour(f, f, f);
                    renderer.lightBack.SetDiffuseColour(f, f, f);
                    renderer.Render();
                }
            }
            catch (SEHException exc)
            {
                if (OgreException.IsThrown)
                    Safety.ReportError(OgreException.LastException.FullDescription);
                else
                    Safety.ReportError(exc);
            }
            catch (Exception exc)
            {
                Safety.ReportError(exc);
            }
        }
        /// <summary>
        /// Both lights get the same grey specular level f.
        /// </summary>
        void setSpecularLight(float f)
        {
            try
            {
                if (renderer != null)
                {
                    renderer.lightFront.SetSpecularColour(f, f, f);
                    renderer.lightBack.SetSpecularColour(f, f, f);
                    renderer.Render();
                }
            }
            catch (SEHException exc)
            {
                if (OgreException.IsThrown)
                    Safety.ReportError(OgreException.LastException.FullDescription);
                else
                    Safety.ReportError(exc);
            }
            catch (Exception exc)
            {
                Safety.ReportError(exc);
            }
        }

        /// <summary>
        /// Enables back-face culling of clockwise faces or turns culling off, for the render system
        /// and for every technique of every loaded material, then rebuilds each mesh entity and
        /// redraws.
        /// </summary>
        void setCulling(bool cull)
        {
            try
            {
                if (renderer != null)
                {
                    CullingMode culling;
                    if (cull)
                        culling = CullingMode.CULL_CLOCKWISE;
                    else
                        culling = CullingMode.CULL_NONE;

                    // The render system mode is set first. Every material technique then gets the
                    // same mode, so materials do not keep their own setting.
                    renderer.root.RenderSystem._setCullingMode(culling);
                    ResourceManager.ResourceMapIterator iter = MaterialManager.Singleton.GetResourceIterator();
                    while (iter.MoveNext())
                    {
                        MaterialPtr matPtr = (MaterialPtr)iter.Current;
                        for (ushort i = 0; i < matPtr.NumTechniques; i++)
                        {
                            matPtr.GetTechnique(i).SetCullingMode(culling);
                        }
                    }

                    // Each entity that has been created, attached or not, is rebuilt. Animations
                    // and morphs are stripped before _deinitialise and loaded again after
                    // _initialise, so they are attached to the rebuilt entity. The strip and
                    // reload helpers act only on attached entities.
                    foreach (Ogre.MeshConverter converterXX in converterXXDic.Values)
                    {
                        foreach (Ogre.MeshRef meshRef in converterXX.meshes.Values)
                        {
                            if (meshRef.entity != null)
                            {
                                foreach (AnimationRef animRef in animationRefDic.Values)
                                    removeAnimationFromMesh(converterXX, meshRef, animRef);
                                foreach (MorphRef morphRef in morphRefDic.Values)
                                    removeMorphFromMesh(converterXX, meshRef, morphRef);
                                meshRef.entity._deinitialise();
                                meshRef.entity._initialise(true);
                                loadAnimations(meshRef, converterXX);
                                loadMorphs(meshRef, converterXX);
                            }
                        }
                    }

                    renderer.Render();
                }
            }
            catch (SEHException exc)
            {
                if (OgreException.IsThrown)
                    Safety.ReportError(OgreException.LastException.FullDescription);
                else
                    Safety.ReportError(exc);
            }
            catch (Exception exc)
            {
                Safety.ReportError(exc);
            }
        }

        /// <summary>
        /// Attaches a line overlay with one segment per vertex, from its position along its normal.
        /// It is built on first use and cached on the mesh reference.
        /// </summary>
        void attachNormals(Ogre.MeshRef meshRef, Ogre.MeshConverter converterXX)
        {
            if (renderer != null)
            {
                if (meshRef.meshNormals == null)
                {
                    MeshListSome meshList = meshRef.frame.MeshList;
                    int vertexCount = 0;
                    for (int i = 0; i < meshList.Count; i++)
                    {
                        vertexCount += meshList[i].VertexList.Count;
                    }
                    // The line length shrinks as the vertex count grows. For a bounds diagonal of
                    // 5 and 2000 vertices it is 5 / 10 / (1 + 2) ≈ 0.17. Float division keeps
                    // small counts from being rounded away.
                    float normalLineLength = meshRef.meshPtr.Bounds.Size.Length / 10f / (1f + vertexCount / 1000f);
                    meshRef.meshNormals = renderer.sceneManager.CreateManualObject(meshRef.meshPtr.Name + ".normals");
                    meshRef.meshNormals.Begin(renderer.normalLineMat.Name, RenderOperation.OperationTypes.OT_LINE_LIST);
                    for (int i = 0; i < meshList.Count; i++)
                    {
                        VertexList vertexList = meshList[i].VertexList;
                        foreach (VertexInfo vertexInfo in vertexList.children)
                        {
                            Vector3 v1 = new Vector3(vertexInfo.position);
                            Vector3 v2 = new Vector3(vertexInfo.normal);
                            // Both ends pass through the mesh's transform, so the lines sit where
                            // the mesh is drawn.
                            meshRef.meshNormals.Position(meshRef.transform * v1);
                            meshRef.meshNormals.Position(meshRef.transform * (v1 + v2 * normalLineLength));
                        }
                    }
                    meshRef.meshNormals.End();
                    // The overlay uses the mesh bounds, not its own, so culling and framing treat
                    // it like the mesh.
                    meshRef.meshNormals.BoundingBox = new AxisAlignedBox(meshRef.meshPtr.Bounds);
                }
                converterXX.rootNode.AttachObject(meshRef.meshNormals);
            }
        }
        /// <summary>
        /// Attaches a line overlay of the skeleton, built once for skinned meshes and cached on the
        /// mesh reference. Unskinned meshes get nothing.
        /// </summary>
        void attachBones(Ogre.MeshRef meshRef, Ogre.MeshConverter converterXX)
        {
            if (renderer != null && meshRef.skinned)
            {
                if (meshRef.meshBones == null)
                {
                    meshRef.meshBones = renderer.sceneManager.CreateManualObject(meshRef.meshPtr.Name + ".bones");
                    meshRef.meshBones.Begin(renderer.boneLineMat.Name, RenderOperation.OperationTypes.OT_LINE_LIST);
                    foreach (Bone bone in meshRef.skeletonPtr.GetBoneIterator())
                    {
                        // Root bones have no parent to draw from and add no lines.
                        if (bone.Parent != null)
                        {
                            const float boneSize = .1f;
                            // A square with half-side 0.1 is built around the parent, across the
                            // parent-to-bone direction. Its four corners are each joined to the
                            // bone, giving a pyramid.
                            Vector3 direction = bone._getDerivedPosition() - bone.Parent._getDerivedPosition();
                            Vector3 axis1 = direction.Perpendicular;
                            Vector3 axis2 = direction.CrossProduct(axis1);
                            axis1 = axis1.NormalisedCopy * boneSize;
                            axis2 = axis2.NormalisedCopy * boneSize;
                            Vector3 a = -axis1 - axis2 + bone.Parent._getDerivedPosition();
                            Vector3 b = -axis1 + axis2 + bone.Parent._getDerivedPosition();
                            Vector3 c = axis1 - axis2 + bone.Parent._getDerivedPosition();
                            Vector3 d = axis1 + axis2 + bone.Parent._getDerivedPosition();
                            // Eight points draw the square's edges a–b, b–d, d–c and c–a. The next
                            // eight draw a line from each corner to the bone.
                            meshRef.meshBones.Position(a);
                            meshRef.meshBones.Position(b);
                            meshRef.meshBones.Position(b);
                            meshRef.meshBones.Position(d);
                            meshRef.meshBones.Position(d);
                            meshRef.meshBones.Position(c);
                            meshRef.meshBones.Position(c);
                            meshRef.meshBones.Position(a);
                            meshRef.meshBones.Position(a);
                            meshRef.meshBones.Position(bone._getDerivedPosition());
                            meshRef.meshBones.Position(b);
                            meshRef.meshBones.Position(bone._getDerivedPosition());
                            meshRef.meshBones.Position(c);
                            meshRef.meshBones.Position(bone._getDerivedPosition());
                            meshRef.meshBones.Position(d);
                            meshRef.meshBones.Position(bone._getDerivedPosition());
                        }
                    }
                    meshRef.meshBones.End();
                    // The overlay uses the mesh bounds, as the normals overlay does.
                    meshRef.meshBones.BoundingBox = new AxisAlignedBox(meshRef.meshPtr.Bounds);
                    meshRef.meshBones.RenderQueueGroup = 100;
                }
                converterXX.rootNode.AttachObject(meshRef.meshBones);
            }
        }
        /// <summary>
        /// State for one xa file's animation section. A null loadedClip means nothing is selected
        /// and the file is skipped by playback. loadedClipTime uses the same units as the clip's
        /// start and end times.
        /// </summary>
        class AnimationRef
        {
            public Ogre.AnimationConverter converter;
            public AnimationClip loadedClip;
            public float loadedClipTime;
            public AnimationRef(Ogre.AnimationConverter converter)
            {
                this.converter = converter;
            }
        }
        /// <summary>
        /// State for one xa file's morph section. Each clip name maps to its chosen keyframe, or to
        /// null when none is chosen.
        /// </summary>
        class MorphRef
        {
            public Ogre.MorphConverter converter;
            public SortedDictionary<string, MorphKeyframeRef> loadedKeyframeRefDic;
            public MorphRef(Ogre.MorphConverter converter)
            {
                this.converter = converter;
                loadedKeyframeRefDic = new SortedDictionary<string, MorphKeyframeRef>();
            }
        }

        /// <summary>
        /// Passed to the three dictionary fields above. As a static field it exists before their
        /// instance initialisers run.
        /// </summary>
        public static ppSubfileComparer ppSubfileComparer = new ppSubfileComparer();
    }
}
